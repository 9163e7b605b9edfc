// A stand-in for Unity 3.x's UnityScript.Lang.Array (not Unity's code), written from the game's
// calls: a growable list of objects, enumerated with casts such as foreach(EnemyChar e in arr).
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang {

	public class Array : IEnumerable {
		readonly List<object> items = new List<object>();

		public Array() {
		}

		// setting it grows the array with nulls or shrinks it
		public int length {
			get { return items.Count; }
			set {
				while(items.Count < value)
					items.Add(null);
				if(value < items.Count)
					items.RemoveRange(value, items.Count - value);
			}
		}

		public object this[int index] {
			get { return items[index]; }
			set { items[index] = value; }
		}

		public void Add(object value) {
			items.Add(value);
		}

		public void Push(object value) {
			items.Add(value);
		}

		public void RemoveAt(int index) {
			items.RemoveAt(index);
		}

		public void Clear() {
			items.Clear();
		}

		// removes and returns the first element (null when empty)
		public object Shift() {
			if(items.Count == 0)
				return null;
			object first = items[0];
			items.RemoveAt(0);
			return first;
		}

		public IEnumerator GetEnumerator() {
			return items.GetEnumerator();
		}
	}
}
