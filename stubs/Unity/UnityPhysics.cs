// Stand-in for Unity's physics and rendering pieces that the plug-in touches: colliders, rigidbodies, renderers,
// layers and Physics.OverlapSphere over the colliders of active live objects. Not the real engine.
using System;
using System.Linq;

namespace UnityEngine;

public abstract class Collider : Component
{
    internal abstract float DistanceTo(Vector3 point);
}

public sealed class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;

    // Distance from the point to the box, taken as aligned with the world axes.
    internal override float DistanceTo(Vector3 point)
    {
        Vector3 offset = point - (transform.position + transform.rotation * center);
        return new Vector3(
            Math.Max(Math.Abs(offset.x) - size.x * 0.5f, 0f),
            Math.Max(Math.Abs(offset.y) - size.y * 0.5f, 0f),
            Math.Max(Math.Abs(offset.z) - size.z * 0.5f, 0f)).magnitude;
    }
}

public sealed class Renderer : Component
{
    public Bounds bounds => new Bounds(transform.position, Vector3.zero);
}

public enum RigidbodyConstraints
{
    FreezeAll = 126
}

public sealed class Rigidbody : Component
{
    public bool useGravity = true;
    public bool isKinematic;
    public RigidbodyConstraints constraints;
}

public enum QueryTriggerInteraction
{
    Collide = 2
}

public static class LayerMask
{
    private static readonly string[] Names =
    {
        "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "effect", "character", "piece", "terrain", "item"
    };

    public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
}

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        return GameObject.Live
            .Where(gameObject => gameObject.activeInHierarchy && (layerMask & (1 << gameObject.layer)) != 0)
            .SelectMany(gameObject => gameObject.Components.OfType<Collider>())
            .Where(collider => collider.DistanceTo(position) <= radius)
            .ToArray();
    }
}
