/*
 * Animates a chest lid on a Unity object. Each frame it reads whether a Container is in use, turns
 * a pivot toward an open or closed Euler pose, and spawns an open or close sound prefab when that
 * state changes. Configure sets the container, the pivot and both poses. Start snaps the lid to
 * the current state without sound, and Update then rotates it at a fixed rate. The in-use flag is
 * read through reflection: a parameterless IsInUse method is tried first, then the m_inUse field.
 */
using System.Reflection;
using UnityEngine;

namespace PelnoVik
{
    internal sealed class ChestLidAnimation : MonoBehaviour
    {
        /// <summary>
        /// Looked up once per type. It is null if Container has no such parameterless method, and
        /// ReadOpenState then falls back to the field.
        /// </summary>
        private static readonly MethodInfo IsInUseMethod =
            typeof(Container).GetMethod(
                "IsInUse",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null,
                System.Type.EmptyTypes,
                null);

        private static readonly FieldInfo InUseField =
            typeof(Container).GetField(
                "m_inUse",
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        /// <summary>
        /// Degrees per second passed to RotateTowards, so a 90-degree swing takes about 1.1
        /// seconds.
        /// </summary>
        private const float RotationSpeed = 80f;
        private const string OpenSoundPrefab = "sfx_chest_open";
        private const string CloseSoundPrefab = "sfx_chest_close";

        [SerializeField]
        private Container _container;

        [SerializeField]
        private Transform _lidPivot;

        [SerializeField]
        private Vector3 _closedEuler;

        [SerializeField]
        private Vector3 _openEuler;

        private bool _lastOpen;
        private bool _stateInitialized;

        internal void Configure(Container container, Transform lidPivot, float openAngleX)
        {
            _container = container;
            _lidPivot = lidPivot;

            if (_lidPivot == null)
            {
                return;
            }

            // Keeps the pivot's current Y and Z but zeroes X, so the two poses differ only in X.
            // For example, euler (15, 90, 0) with openAngleX -70 gives closed (0, 90, 0) and open
            // (-70, 90, 0).
            _closedEuler = _lidPivot.localEulerAngles;
            _closedEuler.x = 0f;
            _openEuler = _closedEuler;
            _openEuler.x = openAngleX;
            _lidPivot.localRotation = Quaternion.Euler(_closedEuler);
        }

        private void Start()
        {
            bool isOpen = ReadOpenState();
            _lastOpen = isOpen;
            _stateInitialized = true;

            if (_lidPivot != null)
            {
                _lidPivot.localRotation = Quaternion.Euler(isOpen ? _openEuler : _closedEuler);
            }
        }

        private void Update()
        {
            bool isOpen = ReadOpenState();
            // Covers Update running before Start has set the flag. The first read only records the
            // state, so no sound plays.
            if (!_stateInitialized)
            {
                _lastOpen = isOpen;
                _stateInitialized = true;
            }
            else if (isOpen != _lastOpen)
            {
                _lastOpen = isOpen;
                PlayChestSound(isOpen ? OpenSoundPrefab : CloseSoundPrefab);
            }

            // The sound above still plays without a pivot; only the rotation is skipped.
            if (_lidPivot == null)
            {
                return;
            }

            var targetRotation = Quaternion.Euler(isOpen ? _openEuler : _closedEuler);
            _lidPivot.localRotation = Quaternion.RotateTowards(
                _lidPivot.localRotation,
                targetRotation,
                RotationSpeed * Time.deltaTime);
        }

        private bool ReadOpenState()
        {
            if (_container == null)
            {
                // Resolved lazily from parent objects when not configured, and retried on every
                // call while it stays null.
                _container = GetComponentInParent<Container>();
            }

            if (_container == null)
            {
                return false;
            }

            try
            {
                if (IsInUseMethod != null && IsInUseMethod.ReturnType == typeof(bool))
                {
                    return (bool)IsInUseMethod.Invoke(_container, null);
                }
                if (InUseField != null && InUseField.FieldType == typeof(bool))
                {
                    return (bool)InUseField.GetValue(_container);
                }
            }
            catch
            {
                // Any reflection or cast failure is reported as closed.
                return false;
            }

            return false;
        }

        private void PlayChestSound(string prefabName)
        {
            // Nothing plays when ZNetScene is not ready or the prefab name is unknown.
            GameObject prefab = ZNetScene.instance != null ? ZNetScene.instance.GetPrefab(prefabName) : null;
            if (prefab == null)
            {
                return;
            }

            Vector3 position = _lidPivot != null ? _lidPivot.position : transform.position;
            Instantiate(prefab, position, Quaternion.identity);
        }
    }
}
