/*
 * Drives the asset manager singleton through each place an asset can come from: local resources,
 * files under the data path's StreamingAssets folder, and files in the download folder. Each test
 * describes an asset with Info and asks the manager for a GameAsset. It then checks the result at
 * once or steps frames through Host until Finished turns true. Between them the tests cover the
 * shared cache and its reference count, the frame-stepped finish of async loads, and the package
 * diff built by SetAllDownloadedAssetInformationList. They also cover the error code and empty
 * asset left by a missing or unreadable file.
 */
using System.Collections.Generic;
using System.IO;
using jp.co.zenvelia.resman.res;
using jp.co.zenvelia.resman.util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AssetLoadingTests : EngineTest
	{
		/// <summary>
		/// Builds a fresh AssetInformation for every call, so two calls with equal arguments give
		/// two distinct objects with the same content. The name defaults to the last path segment,
		/// so "Texture/Block" is named "Block". Bundle tests pass the name of the entry to pick
		/// from inside the bundle instead.
		/// </summary>
		private static AssetInformation Info(string path, AssetLocation location, FileType fileType, AssetType type, string name = null, bool async = false)
		{
			AssetInformation info = ScriptableObject.CreateInstance<AssetInformation>();
			info.assetName = name ?? Path.GetFileName(path);
			info.assetPath = path;
			info.assetLocation = location;
			info.fileType = fileType;
			info.assetType = type;
			info.enabledLoadAsync = async;
			return info;
		}

		/// <summary>
		/// Read through the property on every use, so each test sees the instance in place after
		/// its own restart.
		/// </summary>
		private static AssetLoadManager Manager { get { return AssetLoadManager.Instance; } }

		[Fact]
		public void LocalAssetFinishesAtOnceAndIsOneCachedAssetCountedByReference()
		{
			// A local asset that is not marked async is already Available when GetAsset returns,
			// with no frame stepped.
			GameAsset first = Manager.GetAsset(Info("Texture/Block", AssetLocation.Local, FileType.Asset, AssetType.Sprite));
			Assert.True(first.Available);
			Assert.Equal("Block", ((Sprite)first.Asset).name);

			// A second, separately built but equal description returns the same GameAsset and
			// raises its count to 2. Reuse therefore does not depend on passing the same
			// AssetInformation object.
			GameAsset second = Manager.GetAsset(Info("Texture/Block", AssetLocation.Local, FileType.Asset, AssetType.Sprite));
			Assert.Same(first, second);
			Assert.Equal(2, first.RefCount);

			// The first release takes the count from 2 to 1 and hands the asset back. The second
			// takes it to 0, returns null and clears Asset. A later request then builds a new
			// GameAsset rather than reviving the old one.
			Assert.Same(first, Manager.ReleaseAssetRef(first));
			Assert.Null(Manager.ReleaseAssetRef(first));
			Assert.Null(first.Asset);
			Assert.NotSame(first, Manager.GetAsset(Info("Texture/Block", AssetLocation.Local, FileType.Asset, AssetType.Sprite)));
		}

		[Fact]
		public void AsyncLocalAssetFinishesAfterFrames()
		{
			// enabledLoadAsync makes even a local asset start unfinished, so its result is only
			// known after frames are stepped.
			GameAsset asset = Manager.GetAsset(Info("Composition/Stage/Stage1", AssetLocation.Local, FileType.Asset, AssetType.ScriptableObject, async: true));
			Assert.False(asset.Finished);

			// StepUntil reports whether the condition came true within the frame limit, here 10
			// frames.
			Assert.True(Host.StepUntil(() => asset.Finished, 10));
			Assert.Equal(AssetErrorCode.NONE, asset.Result);
			Assert.Equal(1, ((jp.co.lanvivia.physics.data.StageInformation)asset.Asset).stageUID);
			// One more frame is stepped before reading the manager's overall IsLoadingFinished
			// flag, after the asset itself already reports Finished.
			Host.Step();
			Assert.True(Manager.IsLoadingFinished);
		}

		[Fact]
		public void StreamingAssetsAndDownloadedFilesLoadThroughTheirLoaders()
		{
			// Host.DataPath is set to this folder under the test's save folder, and
			// StreamingAssets files are read from its StreamingAssets subfolder.
			string data = Path.Combine(SaveFolder, "Assets");
			Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
			// The three bytes are arbitrary; the test only checks that an AudioClip comes back,
			// not what it holds.
			File.WriteAllBytes(Path.Combine(data, "StreamingAssets", "se_button.ogg"), new byte[] { 1, 2, 3 });
			Host.DataPath = data;
			AssetInformation bundleInfo = Info("bundles/ui.bundle", AssetLocation.Downloaded, FileType.AssetBundle, AssetType.Sprite, "Lock");
			// The downloaded file is written at the path AssetUtil computes for this description,
			// which is where the loader looks for it.
			string bundle = AssetUtil.GetDownloadedAssetPath(bundleInfo);
			Directory.CreateDirectory(Path.GetDirectoryName(bundle));
			// A bundle file is written as JSON naming each entry and its $type. The entry named
			// "Lock" is the one bundleInfo asks for.
			File.WriteAllText(bundle, "{\"AssetBundle\": {\"Lock\": {\"$type\": \"UnityEngine.Sprite\"}}}");

			File.WriteAllText(Path.Combine(data, "StreamingAssets", "se.bundle"), "{\"AssetBundle\": {\"se_clear\": {\"$type\": \"UnityEngine.AudioClip\"}}}");

			// All three loads are requested before any frame is stepped, so they run side by side
			// and are awaited together.
			GameAsset audio = Manager.GetAsset(Info("se_button.ogg", AssetLocation.StreamingAssets, FileType.Asset, AssetType.Audio));
			GameAsset bundledAudio = Manager.GetAsset(Info("se.bundle", AssetLocation.StreamingAssets, FileType.AssetBundle, AssetType.Audio, "se_clear"));
			GameAsset sprite = Manager.GetAsset(bundleInfo);
			Assert.True(Host.StepUntil(() => audio.Finished && bundledAudio.Finished && sprite.Finished, 10));

			Assert.True(audio.Available);
			Assert.IsType<AudioClip>(audio.Asset);
			Assert.True(bundledAudio.Available);
			Assert.IsType<AudioClip>(bundledAudio.Asset);
			Assert.True(AssetUtil.ExistDownloadedAsset(bundleInfo));
			Assert.True(sprite.Available);
			Assert.Equal("Lock", sprite.Asset.name);
		}

		/// <summary>An asset list: two downloaded children of one package, at a version.</summary>
		private static List<AssetInformation> PackageList(int version)
		{
			// The package's crc32 is "pack" plus the version. Two lists built at the same version
			// therefore match by version and crc even though every object is new.
			PackedAssetInformations package = ScriptableObject.CreateInstance<PackedAssetInformations>();
			package.assetName = package.assetPath = "pack";
			package.version = version;
			package.crc32 = "pack" + version;
			List<AssetInformation> list = new List<AssetInformation>();
			foreach (string child in new[] { "pack/a", "pack/b" })
			{
				AssetInformation info = Info(child, AssetLocation.Downloaded, FileType.AssetBundle, AssetType.Sprite);
				// Each child points at the one package object, and the diff list reports that
				// package rather than the children.
				info.parent = package;
				info.version = version;
				info.crc32 = child + version;
				list.Add(info);
			}
			return list;
		}

		[Fact]
		public void AChangedPackageIsListedOnceAndTheSameListAgainShowsNoChange()
		{
			// The child files of version 1 are written first, so the first list describes
			// downloads that exist on disk.
			foreach (AssetInformation child in PackageList(1))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(AssetUtil.GetDownloadedAssetPath(child)));
				File.WriteAllText(AssetUtil.GetDownloadedAssetPath(child), "{}");
			}
			// ServiceScene.Run drives the routine the manager returns before the next list is set.
			ServiceScene.Run(Manager.SetAllDownloadedAssetInformationList(PackageList(1)));

			List<AssetInformation> changed = PackageList(2);
			ServiceScene.Run(Manager.SetAllDownloadedAssetInformationList(changed));
			// Both children change from version 1 to 2, yet the diff holds a single entry: the
			// shared parent package.
			Assert.Same(changed[0].parent, Assert.Single(Manager.DiffAssetInformationList));

			// A newly built version-2 list equal to the last one yields an empty diff. The
			// comparison is against the list set before, not against object identity.
			ServiceScene.Run(Manager.SetAllDownloadedAssetInformationList(PackageList(2)));
			Assert.Empty(Manager.DiffAssetInformationList);
		}

		[Fact]
		public void MissingOrBrokenFilesEndFinishedWithAnErrorAndNoAsset()
		{
			// A local asset that does not exist finishes at once, with NOT_FOUND and nothing
			// Available.
			GameAsset prefab = Manager.GetAsset(Info("UI/NoSuchPrefab", AssetLocation.Local, FileType.Asset, AssetType.UI));
			Assert.True(prefab.Finished);
			Assert.Equal(AssetErrorCode.NOT_FOUND, prefab.Result);
			Assert.False(prefab.Available);

			AssetInformation brokenInfo = Info("broken.bundle", AssetLocation.Downloaded, FileType.AssetBundle, AssetType.Sprite);
			// The download folder is created through GetDownloadedAssetPath(null) so that the
			// broken file can be written into it.
			Directory.CreateDirectory(AssetUtil.GetDownloadedAssetPath(null));
			File.WriteAllText(AssetUtil.GetDownloadedAssetPath(brokenInfo), "not a bundle");
			GameAsset missing = Manager.GetAsset(Info("missing.bundle", AssetLocation.Downloaded, FileType.AssetBundle, AssetType.Sprite));
			// The broken file is plain text, not bundle JSON, and it is loaded next to a file that
			// was never written.
			GameAsset broken = Manager.GetAsset(brokenInfo);
			GameAsset streaming = Manager.GetAsset(Info("missing.ogg", AssetLocation.StreamingAssets, FileType.Asset, AssetType.Audio));
			Assert.True(Host.StepUntil(() => missing.Finished && broken.Finished && streaming.Finished, 10));

			Assert.Equal(AssetErrorCode.NOT_FOUND, missing.Result);
			// A file that cannot be read as a bundle reports the same NOT_FOUND as a missing
			// download. A missing StreamingAssets file reports a different code, and every failure
			// leaves Asset null.
			Assert.Equal(AssetErrorCode.NOT_FOUND, broken.Result);
			Assert.Equal(AssetErrorCode.UNKNWON, streaming.Result);
			Assert.Null(missing.Asset);
			Assert.Null(broken.Asset);
			Assert.Null(streaming.Asset);
		}
	}
}
