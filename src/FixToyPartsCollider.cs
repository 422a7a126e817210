/*
 * Links a collider's object to its FixToysParts, which slots read on trigger contact.
 */
using UnityEngine;

public class FixToyPartsCollider : MonoBehaviour {
    public FixToysParts toyPart;
    
	void Start () {
        
	}
    
    public FixToysParts GetToyPart() {
        return toyPart;
    }
}
