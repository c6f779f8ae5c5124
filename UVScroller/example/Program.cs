// Does the engine's part for UVScroller: each frame it sets Time.time and calls Update.
using System;
using System.Reflection;
using UnityEngine;

UVScroller scroller = new UVScroller();
if (args.Length == 2)
{
    scroller.scrollSpeedX = float.Parse(args[0]);
    scroller.scrollSpeedY = float.Parse(args[1]);
}
MethodInfo update = typeof(UVScroller).GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
for (int frame = 0; frame < 5; frame++)
{
    Time.time = frame * 0.5f;
    update.Invoke(scroller, null);
    Vector2 offset = scroller.renderer.material.GetTextureOffset("_MainTex");
    Console.WriteLine($"time {Time.time}: offset ({offset.x}, {offset.y})");
}
