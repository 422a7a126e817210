/*
 * Gathers child reference markers, sorts them by id and hides every renderer at Start.
 * SetReferences then shows chosen entries by 1-based position.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CategorizeReferencesManager : MonoBehaviour {
	private List<CategorizeReferencesScript> references;

	void Start () {
		GetReferences();
	}

	private void ToggleReference(CategorizeReferencesScript refer, bool enabled) {
		refer.GetComponent<MeshRenderer>().enabled = enabled;
	}

	private void SetReferences(int[] list) {
		for(int i=0; i<list.Length; i++) {
			// Picks by position in the sorted list, so the value 3 shows the third entry; a value
			// of 0 or one above the count throws.
			ToggleReference(references[list[i]-1], true);
		}
	}

	private void GetReferences() {
		references = new List<CategorizeReferencesScript>(GetComponentsInChildren<CategorizeReferencesScript>());
		// Sorting makes list position follow id, which is what SetReferences indexes by.
		references = references.OrderBy(x => x.id).ToList();
		references.ForEach((CategorizeReferencesScript refer) => {
			ToggleReference(refer, false);
		});
	}
}
