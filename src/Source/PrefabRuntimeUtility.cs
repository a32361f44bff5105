/*
 * Runtime helpers for preparing prefabs. They attach or reuse a ZNetView, assign layers by name to
 * one object or a whole hierarchy, guarantee a collider, make rigidbodies static, and find a
 * descendant by exact name. Layer helpers log through the plugin instance, so they need Awake to
 * have run.
 */
using UnityEngine;

namespace PelnoVik;

internal static class PrefabRuntimeUtility
{
    internal static void PrepareNetworkedPrefab(GameObject prefab, bool persistent)
    {
        // An existing ZNetView is reused, so calling this twice does not stack components.
        var networkView = prefab.GetComponent<ZNetView>() ?? prefab.AddComponent<ZNetView>();
        networkView.m_persistent = persistent;
        networkView.m_syncInitialScale = true;
    }

    internal static void SetLayerRecursively(GameObject root, string layerName)
    {
        var layer = LayerMask.NameToLayer(layerName);
        // NameToLayer returns -1 for an unknown name. The warning is logged and no object is
        // touched.
        if (layer < 0)
        {
            PelnoVikPlugin.Instance.ModLogger.LogWarning(
                $"Layer '{layerName}' does not exist; leaving layers unchanged.");
            return;
        }

        // Applies the layer to the root and every descendant, including inactive ones, because
        // transform enumeration includes them.
        SetLayer(root.transform, layer);
    }

    internal static void SetLayer(GameObject target, string layerName)
    {
        var layer = LayerMask.NameToLayer(layerName);
        if (layer < 0)
        {
            PelnoVikPlugin.Instance.ModLogger.LogWarning(
                $"Layer '{layerName}' does not exist; leaving layer unchanged.");
            return;
        }

        target.layer = layer;
    }

    internal static Collider EnsureCollider(GameObject target)
    {
        // Returns, in order: a collider on the target, then the first one in its children
        // (inactive included), and only otherwise a new BoxCollider.
        var existing = target.GetComponent<Collider>();
        if (existing != null)
        {
            return existing;
        }

        existing = target.GetComponentInChildren<Collider>(true);
        if (existing != null)
        {
            return existing;
        }

        var collider = target.AddComponent<BoxCollider>();
        var renderers = target.GetComponentsInChildren<Renderer>(true);
        // With no renderers to measure, the box defaults to a 0.5 cube at the local origin.
        if (renderers.Length == 0)
        {
            collider.center = Vector3.zero;
            collider.size = Vector3.one * 0.5f;
            return collider;
        }

        // Every renderer's world-space bounds give eight corners. Each corner is taken into the
        // target's local space, and the running min and max of those points form the box. For
        // example, bounds centred at (0,1,0) with extents (1,1,1), on an unrotated target at the
        // origin with scale 1, give a center of (0,1,0) and a size of (2,2,2).
        var minimum = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        var maximum = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
        foreach (var renderer in renderers)
        {
            var bounds = renderer.bounds;
            var center = bounds.center;
            var extents = bounds.extents;
            for (var x = -1; x <= 1; x += 2)
            for (var y = -1; y <= 1; y += 2)
            for (var z = -1; z <= 1; z += 2)
            {
                var corner = center + Vector3.Scale(
                    extents,
                    new Vector3(x, y, z));
                var localCorner = target.transform.InverseTransformPoint(corner);
                minimum = Vector3.Min(minimum, localCorner);
                maximum = Vector3.Max(maximum, localCorner);
            }
        }

        collider.center = (minimum + maximum) * 0.5f;
        // Each axis is at least 0.05. A flat mesh with zero height still gets a 0.05-thick box.
        collider.size = MaximumComponents(maximum - minimum, Vector3.one * 0.05f);
        return collider;
    }

    /// <summary>
    /// Every Rigidbody in the hierarchy, inactive included, becomes kinematic, without gravity,
    /// with all motion frozen.
    /// </summary>
    internal static void PrepareStaticPiecePhysics(GameObject target)
    {
        foreach (var body in target.GetComponentsInChildren<Rigidbody>(true))
        {
            body.useGravity = false;
            body.isKinematic = true;
            body.constraints = RigidbodyConstraints.FreezeAll;
        }
    }

    /// <summary>
    /// Depth-first search that tests each child before its own subtree, so the first match in that
    /// order wins. The root itself is never tested. Names compare ordinally and case-sensitively,
    /// and null means no match.
    /// </summary>
    internal static Transform FindChildRecursive(Transform root, string exactName)
    {
        foreach (Transform child in root)
        {
            if (child.name.Equals(exactName, System.StringComparison.Ordinal))
            {
                return child;
            }

            var match = FindChildRecursive(child, exactName);
            if (match != null)
            {
                return match;
            }
        }
        return null;
    }

    private static void SetLayer(Transform transform, int layer)
    {
        transform.gameObject.layer = layer;
        foreach (Transform child in transform)
        {
            SetLayer(child, layer);
        }
    }

    /// <summary>
    /// Component-wise maximum, used as a floor for the collider size.
    /// </summary>
    private static Vector3 MaximumComponents(Vector3 left, Vector3 right)
    {
        return new Vector3(
            Mathf.Max(left.x, right.x),
            Mathf.Max(left.y, right.y),
            Mathf.Max(left.z, right.z));
    }
}
