/*
 * List helpers: an in-place Fisher–Yates shuffle built on an element swap.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ExtensionMethods {

	public static void ShuffleList<T>(this List<T> list) {
		for (int i = 0; i < list.Count; i++) {
			// Integer Random.Range excludes the max, so element i swaps with an index from i to
			// Count-1; an empty list skips the loop.
			list.Swap(i, Random.Range(i, list.Count));
		}
	}

	public static void Swap<T>(this List<T> list, int i, int j) {
		var temp = list[i];
		list[i] = list[j];
		list[j] = temp;
	}
}
