/*
 * Serializable base for save data that raises PropertyChanged whenever its version or timestamp
 * properties take a new value. It also hooks the serialization callbacks so subclasses can prepare
 * or repair state. Init runs both in the constructor and before deserialization, because
 * deserialization restores fields without running constructors.
 */
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;

namespace Lanretor.Data
{
	[System.Serializable]
	public class SaveData : INotifyPropertyChanged
	{
		/// <summary>
		/// Kept out of serialization so listeners aren't written into save files; after loading it
		/// starts as null, with no listeners.
		/// </summary>
		[System.NonSerialized]
		private PropertyChangedEventHandler _propertyChanged;
		
		//Data
		private string _applicationVersion = "0";
		private string _dataModelVersion = "0";
		/// <summary>
		/// Defaults to the moment the object is constructed, and deserialization overwrites it with
		/// the saved value.
		/// </summary>
		private System.DateTime _dataTimestamp = System.DateTime.Now;
		
		public SaveData () 
		{
			Init();
		}
		
		#region PropertyChanged
		
		public event PropertyChangedEventHandler PropertyChanged
		{
			add {
				//Thread safe way of adding event
				PropertyChangedEventHandler originalValue;
				// Retries until no other thread has replaced the handler between the read and the
				// CompareExchange swap.
				do {
					originalValue = _propertyChanged;
				} while (System.Threading.Interlocked.CompareExchange(ref _propertyChanged, 
				                (PropertyChangedEventHandler)System.Delegate.Combine(originalValue, value), 
				                originalValue) != originalValue);
			}
			remove {
				//Thread safe way of removing event
				PropertyChangedEventHandler originalValue;
				do {
					originalValue = _propertyChanged;
				} while (System.Threading.Interlocked.CompareExchange(ref _propertyChanged, 
				                (PropertyChangedEventHandler)System.Delegate.Remove(originalValue, value), 
				                originalValue) != originalValue);
			}
		}
		protected void NotifyPropertyChanged(string propertyName)
		{
			if (_propertyChanged != null) {
				_propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion
		
		#region Properties
		
		#region ApplicationVersion
		public string ApplicationVersion
		{
			get { return _applicationVersion; }
			set {
				if (value != _applicationVersion) {
					_applicationVersion = value;
					// Inside a setter the method name is "set_ApplicationVersion", so Substring(4)
					// yields the property name; the event fires only when the value actually
					// changes.
					NotifyPropertyChanged (MethodInfo.GetCurrentMethod().Name.Substring(4));
				}
			}
		}
		#endregion
		
		#region DataModelVersion
		public string DataModelVersion
		{
			get { return _dataModelVersion; }
			set {
				if (value != _dataModelVersion) {
					_dataModelVersion = value;
					NotifyPropertyChanged (MethodInfo.GetCurrentMethod().Name.Substring(4));
				}
			}
		}
		#endregion

		#region DataTimestamp
		public System.DateTime DataTimestamp
		{
			get { return _dataTimestamp; }
			set {
				if (value != _dataTimestamp) {
					_dataTimestamp = value;
					NotifyPropertyChanged (MethodInfo.GetCurrentMethod().Name.Substring(4));
				}
			}
		}
		#endregion
		
		#endregion
		
		
		
		#region Serialization and Deserialization
		
		/// <summary>
		/// Called from the base constructor, so a subclass override runs before the subclass
		/// constructor body.
		/// </summary>
		protected virtual void Init(){}

		//Event calls during serialization
		protected virtual void PreDeserialize(){}
		protected virtual void PostDeserialize(){}
		protected virtual void PreSerialize(){}
		protected virtual void PostSerialize(){}
		
		//Events during serialization
		[OnDeserializing()]
		protected virtual void WillDeserialize (StreamingContext sc)
		{
			// Init runs before PreDeserialize, and field values are restored after both, so any
			// serialized field that Init sets is overwritten by the saved value.
			Init();
			PreDeserialize();
		}
		[OnDeserialized()]
		protected virtual void DidDeserialize (StreamingContext sc)
		{
			PostDeserialize();
		}
		[OnSerializing()]
		protected virtual void WillSerialize (StreamingContext sc)
		{
			PreSerialize();
		}
		[OnSerialized()]
		protected virtual void DidSerialize (StreamingContext sc)
		{
			PostSerialize();
		}
		
		#endregion
	}
}
