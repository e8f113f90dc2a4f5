using UnityEngine;

/// <summary>
/// Marks the sample scene's ad events object, which Sample.btnReward hides.
/// </summary>
public class ZalrefenEvents : MonoBehaviour
{
}
