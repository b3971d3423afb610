/*
 * Each frame copies the Items entry at SelectedItemIndex into SelectedItem, so it follows index
 * changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class AccessorySelector : MonoBehaviour {

	public List<GameObject> Items;
	public int SelectedItemIndex;
	public GameObject SelectedItem;

	private void Update() {
		SelectedItem = Items[SelectedItemIndex];
	}
}
