/*
 * Loads assets from Resources through small loader objects that expose Path, IsCompleted and
 * IsSuccess and report once through a callback. AbstractResourceLoader.Start either loads inline
 * or defers the load by one frame through a coroutine. RSimpleResourceLoader keeps the loaded
 * asset, RInstancePrefabLoader keeps an instance of the prefab, and RSpriteLoader resolves sprites
 * through the sprite table before loading them. The release helpers only drop references held by
 * loaders or by Text and Image components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// 资源管理器：资源都从Resources加载
    /// </summary>
    public class ResourceManager
    {
        public IEnumerator InitAsync()
        {
            // Ends at once, so a caller that runs it as a coroutine continues without waiting for
            // any preparation.
            yield break;
        }
    }

    /// <summary>
    /// 资源加载器的基类
    /// </summary>
    public abstract class AbstractResourceLoader
    {
        public string Path { get; protected set; }

        public bool IsCompleted { get; protected set; }

        public bool IsSuccess { get; protected set; }

        public IEnumerator WaitForCompleteAsync()
        {
            // Checks IsCompleted once per frame and returns immediately if the loader has already
            // finished.
            while (!IsCompleted)
            {
                yield return null;
            }
        }

        public virtual void Release()
        {
        }

        public static void Release<T>(ref T loader) where T : AbstractResourceLoader
        {
            // A null loader is ignored; otherwise it is released and the caller's variable is set
            // to null, so the released loader is not used again through it.
            if (null == loader)
            {
                return;
            }
            loader.Release();
            loader = null;
        }

        /// <summary>
        /// 同步加载立即完成，异步加载在下一帧完成
        /// </summary>
        protected void Start(bool isSync, Func<Object> load, Action<Object> complete)
        {
            // In the synchronous case, complete runs before Start returns, so the loader is
            // finished by the time Load hands it back.
            if (isSync)
            {
                complete(load());
                return;
            }
            // The deferred path still uses the same blocking load, one frame later; until then
            // callers see IsCompleted as false.
            ContextEntranceUtils.StaticStartCoroutine(LoadNextFrame(load, complete));
        }

        private static IEnumerator LoadNextFrame(Func<Object> load, Action<Object> complete)
        {
            yield return null;
            complete(load());
        }
    }

    /// <summary>
    /// 单个资源的加载器
    /// </summary>
    public class RSimpleResourceLoader<TLoader, TAsset> : AbstractResourceLoader
        where TLoader : RSimpleResourceLoader<TLoader, TAsset>, new()
        where TAsset : Object
    {
        public TAsset Asset { get; private set; }

        /// <summary>
        /// TLoader is the concrete subclass, so Load returns it typed; for example,
        /// RTextAssetLoader.Load gives an RTextAssetLoader holding a TextAsset.
        /// </summary>
        public static TLoader Load(string path, Action<bool, TAsset> callback, bool isAsync = true)
        {
            var loader = new TLoader { Path = path };
            // isAsync is inverted into Start's isSync flag, while RInstancePrefabLoader.Load takes
            // isSync directly, so the two boolean arguments mean opposite things.
            loader.Start(!isAsync, () => Resources.Load<TAsset>(path), asset =>
            {
                loader.Asset = asset as TAsset;
                // A missing path or an asset of another type loads as null, which marks the loader
                // failed and passes false with null to the callback.
                loader.IsSuccess = null != loader.Asset;
                loader.IsCompleted = true;
                if (!loader.IsSuccess)
                {
                    LogManager.LogWarning("资源不存在:", path);
                }
                if (null != callback)
                {
                    callback(loader.IsSuccess, loader.Asset);
                }
            });
            return loader;
        }

        public override void Release()
        {
            // Only clears this loader's reference; IsCompleted and IsSuccess keep their values.
            Asset = null;
        }
    }

    public class RTextAssetLoader : RSimpleResourceLoader<RTextAssetLoader, TextAsset>
    {
    }

    public class RMaterialLoader : RSimpleResourceLoader<RMaterialLoader, Material>
    {
    }

    public class RRenderTextureLoader : RSimpleResourceLoader<RRenderTextureLoader, RenderTexture>
    {
    }

    public class RFontLoader : RSimpleResourceLoader<RFontLoader, Font>
    {
        /// <summary>
        /// 释放节点下文字用到的字体
        /// </summary>
        public static void ReleaseAllFonts(Transform transform)
        {
            // The true argument includes inactive children, and the search includes the object of
            // transform itself; only the font references are cleared.
            foreach (var text in transform.GetComponentsInChildren<Text>(true))
            {
                text.font = null;
            }
        }
    }

    /// <summary>
    /// 预设加载器：加载后实例化到parent下
    /// </summary>
    public class RInstancePrefabLoader : AbstractResourceLoader
    {
        public GameObject InstanceAsset { get; private set; }

        public static RInstancePrefabLoader Load(string path, bool isSync, Transform parent,
            Action<bool, Object> callback = null, bool worldPositionStays = false)
        {
            // The callback receives the created instance, not the prefab.
            var loader = new RInstancePrefabLoader { Path = path };
            loader.Start(isSync, () => Resources.Load<GameObject>(path), prefab =>
            {
                if (null != prefab)
                {
                    // With worldPositionStays false, the default, the prefab's local position,
                    // rotation and scale are kept relative to parent.
                    loader.InstanceAsset = Object.Instantiate((GameObject)prefab, parent, worldPositionStays);
                    // Renaming drops the "(Clone)" suffix Unity adds, so a lookup by prefab name
                    // finds the instance.
                    loader.InstanceAsset.name = prefab.name;
                }
                // Success depends on whether an instance was made, so a missing prefab gives false
                // and a null instance.
                loader.IsSuccess = null != loader.InstanceAsset;
                loader.IsCompleted = true;
                if (null != callback)
                {
                    callback(loader.IsSuccess, loader.InstanceAsset);
                }
            });
            return loader;
        }

        public override void Release()
        {
            InstanceAsset = null;
        }
    }

    /// <summary>
    /// 图片加载：按名字或SpriteId经sprite表找到图集再加载
    /// </summary>
    public static class RSpriteLoader
    {
        public static void SetSprite(Image image, SpriteId spriteId)
        {
            // The enum value is cast to its int row id; an absent row is logged and the image is
            // left unchanged.
            if (!ManagerMediator.DataManager.IsTableContainsRow<TableTemplateSprite>((int)spriteId))
            {
                LogManager.LogError("sprite表没有", spriteId);
                return;
            }
            SetSprite(image, ManagerMediator.DataManager.GetTableData<TableTemplateSprite>((int)spriteId));
        }

        public static void SetSprite(Image image, string spriteName, bool isSetNativeSize = false, Action<bool> callback = null)
        {
            int spriteId;
            // A null name is looked up as the empty string, which avoids an ArgumentNullException
            // from the dictionary.
            if (!TableTemplateSprite.SpriteNameIds.TryGetValue(spriteName ?? string.Empty, out spriteId))
            {
                LogManager.LogError("sprite表没有", spriteName);
                if (null != callback)
                {
                    callback(false);
                }
                return;
            }
            var ok = SetSprite(image, ManagerMediator.DataManager.GetTableData<TableTemplateSprite>(spriteId));
            // Native size is applied only after a sprite was actually set.
            if (ok && isSetNativeSize)
            {
                image.SetNativeSize();
            }
            if (null != callback)
            {
                callback(ok);
            }
        }

        private static bool SetSprite(Image image, TableTemplateSprite template)
        {
            if (null == image)
            {
                return false;
            }
            // The sprite is loaded from the atlas path joined with the sprite name; if the image
            // is null or nothing loads, the image keeps its current sprite and false is returned.
            var sprite = Resources.Load<Sprite>(PathUtils.CombinePath(template.AtlasResourcePath, template.SpriteName));
            if (null == sprite)
            {
                return false;
            }
            image.sprite = sprite;
            return true;
        }

        /// <summary>
        /// 释放节点下图片用到的图集
        /// </summary>
        public static void ReleaseAllSprites(Transform transform)
        {
            // Covers inactive children and the node itself, clearing the sprite reference on every
            // Image found.
            foreach (var image in transform.GetComponentsInChildren<Image>(true))
            {
                image.sprite = null;
            }
        }
    }
}
