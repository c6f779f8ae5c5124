/*
 * Calls UVScroller's non-public Update once through reflection and checks that the _MainTex offset
 * is Time.time times each speed: 5 × 0.1 = 0.5 and 5 × 0.3 = 1.5.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class UVScrollerTests
{
    [Fact]
    public void UpdateSetsOffsetToTimeTimesSpeeds()
    {
        UVScroller scroller = new UVScroller { scrollSpeedX = 0.1f, scrollSpeedY = 0.3f };
        Time.time = 5f;

        typeof(UVScroller).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scroller, null);

        Vector2 offset = scroller.renderer.material.GetTextureOffset("_MainTex");
        Assert.Equal(0.5f, offset.x, 0.0001f);
        Assert.Equal(1.5f, offset.y, 0.0001f);
    }
}
