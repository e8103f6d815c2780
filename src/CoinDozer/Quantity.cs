/*
 * Holds a stock count and shows it; count changes only through SetCount, so the text always
 * matches the count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoinDozer
{
	/// <summary>
	/// A power-up's stock badge.
	/// </summary>
	public class Quantity : MonoBehaviour
	{
		public Text countText;

		int count;

		public void SetCount(int count)
		{
			this.count = count;
			countText.text = count.ToString();
		}

		public bool CanUse(int amount)
		{
			// An equal stock is enough: with count 2, amount 2 passes.
			return count >= amount;
		}

		public void Use(int amount)
		{
			SetCount(count - amount);
		}
	}
}
