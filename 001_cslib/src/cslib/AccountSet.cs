/*
 * Keeps one shared instance per id, created on its first Refrence and dropped by Release once its
 * reference count reaches zero. Every lookup or change locks the dictionary.
 */
using System;
using System.Collections.Generic;

namespace cslib {

public class AccountSet<T> where T : Account {
	private Dictionary<uint, object> items = new Dictionary<uint, object>();

	public int itemNum {
		get { return items.Count; }
	}
	public List<T> cloneItems {
		get {
			lock(items) {
				List<T> cloneItems = new List<T>();
				foreach(KeyValuePair<uint, object> item in items) {
					cloneItems.Add(item.Value as T);
				}
				return cloneItems;
			}
		}
	}

	public T Find(uint id) {
		lock(items) {
			if(items.ContainsKey(id)) {
				return (items[id] as T);
			} else {
				return default(T);
			}
		}
	}

	public virtual T Refrence(uint id) {
		T item = default(T);
		lock(items) {
			if(items.ContainsKey(id)) {
				item = items[id] as T;
			} else {
				// T needs a public constructor that takes the uint id, because Activator throws
				// otherwise.
				item = Activator.CreateInstance(typeof(T), id) as T;
				items[id] = item;
			}
			// The count is raised under the lock, so a concurrent Release cannot drop the entry first.
			item.AddRef();
		}
		return item;
	}

	public virtual void Release(T item) {
		lock(items) {
			item.DecRef();
			// Remove takes the same lock again, which is allowed because C# locks are reentrant.
			if(item.refrence > 0) return;
			Remove(item);
		}
	}

	public void Remove(T item) {
		lock(items) {
			item.Dispose();
			items.Remove(item.id);
		}
	}

	public void Clear() {
		lock(items) {
			items.Clear();
		}
	}
}

}
