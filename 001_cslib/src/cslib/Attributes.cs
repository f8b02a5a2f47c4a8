/*
 * Base for objects that hold byte-keyed values. Subclasses override GetAttribute and SetAttribute,
 * the indexer wraps their failures in SystemException, and Fill applies a batch of values and then
 * raises events. The first Fill after construction raises initializedEvent, and later ones raise
 * changedEvent.
 */
using System;
using System.Collections.Generic;

namespace cslib {

public class Attributes {
	public delegate void ChangedEvent(Attributes attributes, byte key, object oldValue, object newValue);
	public delegate void InitializedEvent(Attributes attributes, byte key, object oldValue, object newValue);

	public object this[byte key] {
		get {
			object retValue = null;
			try {
				retValue = GetAttribute(key);
			} catch (Exception e) {
				string errMsg = string.Format("Can't get {0}.attributes[{1}]:{2}", GetType().ToString(), key, e.ToString());
				throw new SystemException(errMsg);
			}
			return retValue;
		}
		set {
			try {
				SetAttribute(key, value);
			} catch(Exception e) {
				string errMsg = string.Format("Can't set {0}.attributes[{1}] by '{2}':{3}", GetType().ToString(), key, value, e.ToString());
				throw new SystemException(errMsg);
			}
		}
	}

	public event ChangedEvent changedEvent = null;
	public event InitializedEvent initializedEvent = null;

	private bool initializing = false;

	/// <summary>
	/// Stays true until the first Fill finishes, even if that Fill is empty.
	/// </summary>
	public Attributes() {
		initializing = true;
	}

	protected virtual object GetAttribute(byte key) {
		return null;
	}

	protected virtual void SetAttribute(byte key, object value) {
	}

	public void Fill(Dictionary<byte, object> parameters) {
		Dictionary<byte, object> oes = new Dictionary<byte, object>();
		foreach(KeyValuePair<byte, object> e in parameters) {
			// The old value is read before the set so the event can report both values.
			oes[e.Key] = this[e.Key]; this[e.Key] = e.Value;
		}
		// Events fire only after every key is set, so handlers see the whole batch applied.
		foreach(KeyValuePair<byte, object> e in parameters) {
			if(initializing) {
				if(initializedEvent != null) initializedEvent(this, e.Key, oes[e.Key], e.Value);
			} else {
				if(changedEvent != null) changedEvent(this, e.Key, oes[e.Key], e.Value);
			}
		}
		initializing = false;
	}
}

}
