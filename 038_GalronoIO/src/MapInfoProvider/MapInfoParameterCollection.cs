/*
 * Holds `MapInfoParameter` objects in insertion order in a `List`, so positional access is the
 * list's index. Access by name is a linear scan that uses a culture-aware comparison which ignores
 * case, kana type and width. The untyped `object` overloads cast to `MapInfoParameter` and throw
 * `InvalidCastException` for any other type. The typed `Add` overloads insist on a parameter name,
 * while the untyped `Add` does not.
 */
namespace Galrono.IO.MapInfoProvider {

	using System;
	using System.Collections;
	using System.Data;
	using System.Data.Common;
	using System.Collections.Generic;
	using System.Globalization;

    internal class MapInfoParameterCollection : DbParameterCollection {

		/// <summary>
		/// Order matters: it is the order returned by enumeration and `CopyTo`, and the order name
		/// lookups scan.
		/// </summary>
		private List<MapInfoParameter> _arrayList = new List<MapInfoParameter>();

		#region "Public properties"
		public override int Count {
			get { return _arrayList.Count; }
		}

		public override bool IsFixedSize {
			get { return false; }
		}

		public override bool IsReadOnly {
			get { return false; }
		}

		public override bool IsSynchronized {
			get { return false; }
		}

		public override object SyncRoot  {
            get { return this; }
		}
        #endregion
        
		#region "Contains/IndexOf"

		public override bool Contains(string parameterName) {
			return (-1 != this.IndexOf(parameterName));
		}

		public override bool Contains(object value) {
			return this._arrayList.Contains((MapInfoParameter)value);
		}

		public override int IndexOf(string parameterName) {
			int index = 0;

			foreach (MapInfoParameter parameter in this._arrayList) {
				if (0 == this._cultureAwareCompare(parameter.ParameterName, parameterName)) {
					return index;
				}
				index++;
			}
			return -1;
		}

		public override int IndexOf(object value) {
			return this._arrayList.IndexOf((MapInfoParameter)value);
		}
		#endregion

		#region "Insert/CopyTo/GetEnumerator"
		public override void Insert(int index, object value) {
			this._arrayList.Insert(index, (MapInfoParameter)value);
		}

		public override void CopyTo(Array array, int index) {
			// Copies every parameter into `array` starting at `index`; the target must have room
			// for `Count` items from there.
			Array.Copy(_arrayList.ToArray(), 0, array, index, this._arrayList.Count);
		}

		public override IEnumerator GetEnumerator() {
			return this._arrayList.GetEnumerator();
		}
		#endregion

		#region "Remove/Add/AddRange/Clear"

		public override void RemoveAt(string parameterName) {
			// An unknown name gives index -1, and `List.RemoveAt` throws
			// `ArgumentOutOfRangeException`.
			this._arrayList.RemoveAt(IndexOf(parameterName));
		}

		public override void Remove(object value) {
			this._arrayList.Remove((MapInfoParameter)value);
		}

        public override void RemoveAt(int index) {
			this._arrayList.RemoveAt(index);
		}

		/// <summary>
		/// Unlike the typed `Add`, this accepts a parameter with a null name. Returns the new
		/// item's position.
		/// </summary>
		public override int Add(object value) {
			this._arrayList.Add((MapInfoParameter) value);
			return this._arrayList.Count - 1;
		}

		public override void AddRange(System.Array values) {
			// Requires an actual `MapInfoParameter[]`; an `object[]` throws `InvalidCastException`
			// even if all its elements are parameters.
			this._arrayList.AddRange((MapInfoParameter[])values);
		}

		public override void Clear() {
			this._arrayList.Clear();
		}
		#endregion

		#region "Public Add methods"
		/// <summary>
		/// Only a null name is rejected; an empty name is accepted.
		/// </summary>
		public int Add(MapInfoParameter value) {
			if (value.ParameterName != null) {
				this._arrayList.Add(value);
				return (this._arrayList.Count - 1);
			} else {
				throw new ArgumentException("parameter must be named");
			}
		}

		public int Add(string parameterName, DbType type) {
			return Add(new MapInfoParameter(parameterName, type));
		}

		public int Add(string parameterName, object value) {
			return Add(new MapInfoParameter(parameterName, value));
		}

		public int Add(string parameterName, DbType dbType, string sourceColumn) {
			return Add(new MapInfoParameter(parameterName, dbType, sourceColumn));
		}
		#endregion

        /// <summary>
        /// Uses the current thread culture, so whether two names match can change with the user's
        /// culture settings.
        /// </summary>
        private int _cultureAwareCompare(string strA, string strB) {
			CompareOptions compareOptions = (CompareOptions.IgnoreCase | CompareOptions.IgnoreKanaType | CompareOptions.IgnoreWidth);

			return CultureInfo.CurrentCulture.CompareInfo.Compare(strA, strB, compareOptions);
		}


		#region "Protected methods"
		protected override DbParameter GetParameter(int index) {
			return this._arrayList[index];
		}

		protected override DbParameter GetParameter(string parameterName) {
			// Like `RemoveAt(string)`, an unknown name becomes index -1 and the list throws
			// `ArgumentOutOfRangeException`; the setter below behaves the same.
			return this._arrayList[IndexOf(parameterName)];
		}

		protected override void SetParameter(int index, DbParameter value) {
			this._arrayList[index] = (MapInfoParameter)value;
		}

		protected override void SetParameter(string parameterName, DbParameter value) {
			this._arrayList[IndexOf(parameterName)] = (MapInfoParameter) value;
		}
		#endregion
	}
}
