// Stand-in for the engine's Addressables: every operation completes at once. A loaded or
// instantiated object is a new object named after the key's last part; a sprite is a blank one
// named after the key (missing art is a blank placeholder).
using System;

namespace UnityEngine.AddressableAssets
{
    public class AsyncOperationHandle<T>
    {
        public T Result;

        public T WaitForCompletion() => Result;

        /// <summary>The operation is already complete, so a handler runs as it is added.</summary>
        public event Action<AsyncOperationHandle<T>> Completed
        {
            add => value(this);
            remove { }
        }
    }

    public static class Addressables
    {
        public static AsyncOperationHandle<GameObject> InstantiateAsync(string key)
        {
            return new AsyncOperationHandle<GameObject> { Result = new GameObject(LastPart(key)) };
        }

        public static AsyncOperationHandle<T> LoadAssetAsync<T>(string key) where T : Object
        {
            Object asset = typeof(T) == typeof(Sprite) ? new Sprite { name = key } : new GameObject(LastPart(key));
            return new AsyncOperationHandle<T> { Result = (T)asset };
        }

        /// <summary>Frees a loaded object.</summary>
        public static void Release<T>(T asset)
        {
            if (asset is GameObject gameObject)
            {
                Object.Destroy(gameObject);
            }
        }

        private static string LastPart(string key) => key.Substring(key.LastIndexOf('/') + 1);
    }
}
