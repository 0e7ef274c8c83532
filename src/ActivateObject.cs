using UnityEngine;

/// <summary>
/// Required by UIPauser; nothing calls a member of it.
/// </summary>
public class ActivateObject : MonoBehaviour {
}
