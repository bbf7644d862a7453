/*
 * Empty component marked to run in edit mode; it adds no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class AutoLayout : MonoBehaviour {

}
