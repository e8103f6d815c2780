using System;

namespace Lanretor.Util
{
	/// <summary>
	/// An int kept masked in memory, so a memory scanner does not find the plain value. A class,
	/// so that PlayerData can change a stored instance in place.
	/// </summary>
	[Serializable]
	public class EncryptedInt
	{
		private int _mask;
		private int _masked;

		public EncryptedInt(int value = 0)
		{
			Value = value;
		}

		public int Value
		{
			get { return _masked ^ _mask; }
			set
			{
				_mask = new Random().Next();
				_masked = value ^ _mask;
			}
		}

		public static bool operator ==(EncryptedInt a, EncryptedInt b)
		{
			if (ReferenceEquals(a, b)) return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
			return a.Value == b.Value;
		}

		public static bool operator !=(EncryptedInt a, EncryptedInt b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return obj is EncryptedInt && this == (EncryptedInt)obj;
		}

		public override int GetHashCode()
		{
			return Value.GetHashCode();
		}

		public override string ToString()
		{
			return Value.ToString();
		}
	}
}
