/*
 * Scrolls the main texture of this object's renderer by accumulating U and V offsets at speedFlowU
 * and speedFlowV per second.
 */
using UnityEngine;

[AddComponentMenu("OBJECT/Effect/UVflow")]
public class UVflow : MonoBehaviour {
	public float speedFlowU = 0;
	public float speedFlowV = 0;
	private float tempU = 0;
	private float tempV = 0;
	
	private Renderer rend ;
	
	private void Start () {
		rend = GetComponent<Renderer>();
	}
	
	void Update () {
		tempU += speedFlowU * Time.deltaTime;
		tempV += speedFlowV * Time.deltaTime;
		// Setting the offset through rend.material makes this renderer use its own material
		// instance.
		rend.material.SetTextureOffset ("_MainTex",new Vector2(tempU,tempV));
	}
}
