/*
 * A MonoBehaviour with no members, marked to run in edit mode as well as play mode.
 */
using UnityEngine;
 
[ExecuteInEditMode()]
public class GoogleAnalyticsAutoSettings : MonoBehaviour
{

}
