using Handles;
using UnityEngine;
using x.Game.MonoBehavior;
using Xunit;

namespace Game.Tests
{
    [Collection("engine")]
    public class AssetReferenceTests
    {
        // Job "Assets: bundles" (loaders unload a bundle whose handle is not in use): each live instance of a prefab holds its asset; destroying the last one frees it.
        [Fact]
        public void InstancesHoldTheirAssetUntilDestroyed()
        {
            PlayerLoop.ClearScene();
            CacheHandle.ResetRegistry();
            var asset = new CacheHandle("bundle", "CharacterPrefabs/blank_model");
            Assert.False(asset.IsInUse());

            var prefab = new GameObject("prefab");
            prefab.SetActive(false);
            prefab.AddComponent<DependencyInfo>().m_refId = asset.GetId();

            var first = (GameObject)Object.Instantiate(prefab);
            first.SetActive(true);
            var second = (GameObject)Object.Instantiate(prefab);
            second.SetActive(true);
            Assert.Equal(2, asset.Count);

            Object.Destroy(first);
            PlayerLoop.RunFrame(0.1f);
            Assert.True(asset.IsInUse());

            Object.Destroy(second);
            PlayerLoop.RunFrame(0.1f);
            Assert.False(asset.IsInUse());
            Assert.Null(CacheHandle.FindById(asset.GetId()));
        }
    }
}
