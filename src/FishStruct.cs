using UnityEngine;

/// <summary>
/// 魚的外觀結構 (魚外觀資源 FishBoby_N 上): 3D 動畫物件與影子平面的深度位置
/// </summary>
public class FishStruct : MonoBehaviour
{
	/// <summary>
	/// 3D 動畫物件 (同層有 Shadow 影子物件)
	/// </summary>
	public GameObject Ani3D;

	/// <summary>
	/// 影子平面的深度位置
	/// </summary>
	public Transform PlaneDepthPos;
}
