/*
 * Each frame copies the Items colour at SelectedItemIndex into SelectedItem, so it follows index
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColorSelector : MonoBehaviour {

	public List<Color> Items;
	public int SelectedItemIndex;
	public Color SelectedItem;

	private void Update() {
		SelectedItem = Items[SelectedItemIndex];
	}
}
