using System.Collections.Generic;
using System;

namespace cslib
{
	public abstract class Account : IDisposable
	{
		public class Data
		{
			/// <summary>
			/// Order matters: BestState takes the larger value, so wild &lt; quering &lt; ready
			/// must hold; adding or reordering members changes every merged state.
			/// </summary>
			public enum State
			{
				wild,
				quering,
				ready,
			};

			public State fullState {get; set;}

			Dictionary<object, State> states = new Dictionary<object, State>();

			public State this[object key]
			{
				// Keys never set read as 0, which is wild.
				get {State state; return states.TryGetValue(key, out state) ? state : 0;}
				set {states[key] = value;}
			}

			/// <summary>
			/// Example: BestState(quering, ready) gives ready, so any level that is loaded wins.
			/// </summary>
			public static State BestState(State state1, State state2)
			{
				return (State)System.Math.Max((int)state1, (int)state2);
			}

			public Data()
			{
				fullState = State.wild;
			}
		}

		public class QueryResult
		{
			public Account account;
			public Dictionary<int, List<object>> dict;

			public QueryResult(Account _account, Dictionary<int, List<object>> _dict)
			{
				account = _account;
				dict = _dict;
			}
		}

		public class Applicant
		{
			public Dictionary<int, List<object>> dict;
			public Action<QueryResult> action {get; private set;}

			public Applicant(Dictionary<int, List<object>> _dict, Action<QueryResult> _action)
			{
				dict = _dict;
				action = _action;
			}
		}

		private int _refrence;
		public uint id {get; set;}
		public int refrence {get {lock (refLocker) {return _refrence;}}}

		private Dictionary<int, Data> dataStates = new Dictionary<int, Data>();
		private Account.Data.State _full_state;
		public Data.State fullState
		{
			get {lock (stateLocker) {return _full_state;}}
			set {lock (stateLocker) {_full_state = value;}}
		}

		private List<Applicant> applicants = new List<Applicant>();

		public Account(uint _id)
		{
			id = _id;
			fullState = Data.State.wild;
		}

		private bool disposed = false;
		object stateLocker = new object();
		object refLocker = new object();
	
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
				}

				disposed = true;
			}
		}

		public void AddRef()
		{
			lock (refLocker)
			{
				_refrence++;
			}
		}

		public void DecRef()
		{
			lock (refLocker)
			{
				_refrence--;
			}
		}

		public void Query(int type, object param, Action<QueryResult> action)
		{
			var dict = new Dictionary<int, List<object>>();
			dict[type] = new List<object>() {param};
			Query(dict, action);
		}

		public void Query(Dictionary<int, List<object>> dict, Action<QueryResult> action)
		{
			var wildDict = new Dictionary<int, List<object>>();
			if (Filter(dict, wildDict)) //no wild data
			{
				if (action != null) action(new QueryResult(this, dict));
			}
			else
			{
				// The applicant is registered before the fetch starts, so a Receive that arrives
				// during Query still finds it.
				AddApplicant(dict, action);
				if (wildDict.Count > 0)
				{
					// Items are marked quering before the fetch, so later callers wait on them
					// instead of requesting them again.
					foreach (var kv in wildDict)
						SetDataState(kv.Key, kv.Value, Data.State.quering);
					Query(wildDict);
				}
			}
		}

		public void QueryFull(Action<QueryResult> action)
		{
			if (fullState == Data.State.ready)
			{
				if (action != null) action(new QueryResult(this, null));
			}
			else
			{
				// A null dict marks a full-account applicant; Filter passes it only once fullState
				// is ready.
				AddApplicant(null, action);
				if (fullState == Data.State.wild)
				{
					fullState = Data.State.quering;
					QueryFull();
				}
			}
		}

		public void Receive(int type, object param)
		{
			List<object> parameters = null;
			// A null param marks the whole type ready, covering every param of that type.
			if (param != null) parameters = new List<object>() {param};
			SetDataState(type, parameters, Data.State.ready);
			NotifyApplicants();
		}

		public void ReceiveFull()
		{
			fullState = Data.State.ready;
			lock (applicants)
			{
				// Callbacks run while the applicants lock is held here, unlike in
				// NotifyApplicants.
				foreach (var applicant in applicants)
				{
					if (applicant.action != null) applicant.action(new QueryResult(this, applicant.dict));
				}
				applicants.Clear();
			}
		}

		bool Filter(Dictionary<int, List<object>> dict, Dictionary<int, List<object>> wildDict)
		{
			wildDict.Clear();
			// A null dict is a full query and ignores per-type state.
			if (dict == null) return fullState == Data.State.ready; //full query
			var result = true;
			foreach (var kv in dict)
			{
				var parameters = kv.Value;
				if (parameters == null)
				{
					if (!Filter(kv.Key, wildDict)) result = false;
				}
				else
				{
					if (!Filter(kv.Key, parameters, wildDict)) result = false;
				}
			}
			return result;
		}

		bool Filter(int type, Dictionary<int, List<object>> wildDict)
		{
			switch (GetDataState(type, null))
			{
				// Already being fetched: unsatisfied, but nothing is added, so it is not requested
				// twice.
				case Data.State.quering: return false;
				case Data.State.wild:
					if (!wildDict.ContainsKey(type)) wildDict[type] = null; //need full data
					return false;
				default: return true;
			}
		}

		bool Filter(int type, List<object> parameters, Dictionary<int, List<object>> wildDict)
		{
			var result = true;
			foreach (var param in parameters)
			{
				switch (GetDataState(type, param))
				{
					case Account.Data.State.quering: result = false; break;
					case Account.Data.State.wild:
					{
						List<System.Object> objs;
						if (wildDict.ContainsKey(type))
						{
							objs = wildDict[type];
						}
						else
						{
							objs = new List<System.Object>();
							wildDict[type] = objs;
						}
						objs.Add(param);
						result = false;
						break;
					}
				}
			}
			return result;
		}

		void NotifyApplicants()
		{
			// 通过过滤掉改变后的适请者，找到完全满足请求的并接受。
			var applicantsPassed = new List<Applicant>();
			var wildDict = new Dictionary<int, List<System.Object>>(); //useless
			lock (applicants)
			{
				foreach (var applicant in applicants)
				{
					if (Filter(applicant.dict, wildDict)) applicantsPassed.Add(applicant);
				}
				foreach (var applicant in applicantsPassed) applicants.Remove(applicant);
			}
			// Callbacks run outside the lock, and each applicant is removed under the lock
			// before its callback runs.
			foreach (var applicant in applicantsPassed)
			{
				if (applicant.action != null) applicant.action(new QueryResult(this, applicant.dict));
			}
		}

		public Data.State GetDataState(int type, object param)
		{
			lock (stateLocker)
			{
				// The state is the best of three levels. Example: account quering, type ready,
				// param wild gives ready.
				Data.State state = fullState;
				Data data;
				if (dataStates.TryGetValue(type, out data))
				{
					state = Data.BestState(state, data.fullState);
					if (param != null)
					{
						state = Data.BestState(state, data[param]);
					}
				}
				return state;
			}
		}

		void SetDataState(int type, List<System.Object> parameters, Data.State state)
		{
			lock (stateLocker)
			{
				Data data;
				if (!dataStates.TryGetValue(type, out data))
				{
					data = new Data();
					dataStates[type] = data;
				}
				if (parameters == null)
				{
					data.fullState = state;
				}
				else
				{
					foreach (var param in parameters) data[param] = state;
				}
			}
		}

		void AddApplicant(Dictionary<int, List<object>> dict, Action<QueryResult> action)
		{
			lock (applicants) applicants.Add(new Applicant(dict, action));
		}

		protected abstract void Query(Dictionary<int, List<object>> dict);

		protected abstract void QueryFull();
	}
}
