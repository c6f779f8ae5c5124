/*
 * Scrolls this object's main texture each frame, offsetting it in proportion to elapsed time.
 */
using UnityEngine;

public class UVScroller : MonoBehaviour
{
    public float scrollSpeedX = 0.1f;
    public float scrollSpeedY = 0.1f;
	
	// Update is called once per frame
    void Update()
    {
        // At 10 seconds and speed 0.1, the offset is 1.
        var offsetX = Time.time * scrollSpeedX;
        var offsetY = Time.time * scrollSpeedY;
        renderer.material.SetTextureOffset ("_MainTex", new Vector2(offsetX, offsetY));
    }
}
