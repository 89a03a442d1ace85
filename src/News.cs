/*
 * Holds the title and content Text references for one news entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class News : MonoBehaviour {
    public Text title, content;
}
