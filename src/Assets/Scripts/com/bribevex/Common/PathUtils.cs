/*
 * Gathers the project's path strings and filesystem helpers in one static class. It holds constant
 * and computed paths relative to Resources, disk paths taken from Unity's Application paths, and
 * download (archive) locations under the persistent data folder. It also creates, copies and
 * deletes directories and lists files. Most computed paths are joined through CombinePath, which
 * emits forward slashes. The static constructor fills the path fields in dependency order and, on
 * first use of the class, creates the archive folder. Converters move between asset paths
 * (Assets/Resources/...), resource paths (below Resources, often without extension), full disk
 * paths and archive paths. Listing and deletion helpers log and return empty results when the
 * target is not a directory.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// 文件路径工具类
    /// </summary>
    public static class PathUtils
    {      
        /// <summary>
        /// Filled once by the static constructor from Application.persistentDataPath. TempPath,
        /// GameRecordPath and SharePath are its subfolders 'temp', 'GameRecord' and 'Share', joined
        /// with CombinePath.
        /// </summary>
        public static readonly string PersistentDataPath;
        public static readonly string TempPath;
        public static readonly string GameRecordPath;
        public static readonly string SharePath;

        // 资源目录名称
        public const string AssetsName = "Assets";
        /// <summary>
        /// Joined between AssetsPath and a resource path by GetFullPathFromResourcePath and
        /// GetResourcePathFromFullPath, and forms the second segment of ResourcesAssetPath.
        /// </summary>
        private const string ResourcesName = "Resources";
        private const string StreamingAssetsName = "StreamingAssets";
        
        public static string RootPath
        {
            // Recomputed on every read. Contains is a case-sensitive substring test over the whole
            // data path, so 'Shell' anywhere in it selects the two-level climb. The result is not
            // normalized: AssetsPath '/proj/Assets' gives '/proj/Assets/../', which the filesystem
            // resolves to '/proj'.
            get
            {
                // 生产模式下
                if (!AssetsPath.Contains("Shell"))
                    return CombinePath(AssetsPath, "../");

                // 发布壳模式下
                return CombinePath(AssetsPath, "../../");
            }
        }
        
        /// <summary>
        /// Set from Application.dataPath. Every disk-path converter here
        /// (GetFullPathFromResourcePath, GetAssetPathFromFullPath, GetResourcePathFromFullPath) is
        /// anchored on it.
        /// </summary>
        public static readonly string AssetsPath;                                   // 工程资源目录[Application.dataPath]
        /// <summary>
        /// Built by plain string concatenation with no separator, unlike the CombinePath-built
        /// fields.
        /// </summary>
        public static readonly string StreamingAssetsPath;                          // 流资源目录[Application.dataPath + "!assets"]
        /// <summary>
        /// Ends with the platform's directory separator. GetStreamingAssetsBundlePath uses it as a
        /// prefix test and strips exactly its length from matching paths.
        /// </summary>
        public static readonly string StreamingAssetsWWWPath;                       // 流资源目录WWW格式[Application.streamingAssetsPath/]

        // 工程资源路径集合
        public const string ResourcesAssetPath = AssetsName + "/" + ResourcesName;          // Resources目录[Assets/Resources]
        /// <summary>
        /// Const concatenation resolves at compile time, so these asset paths use '/' on every
        /// platform.
        /// </summary>
        public const string ScenesAssetPath = AssetsName + "/Scenes";                       // Scenes目录[Assets/Scenes]

        // Resources资源路径集合
        public const string BytesResourcePath = "Bytes";                                    // 配置的资源路径
        public const string ConfigsResourcePath = "Configs";                                // 配置的资源路径
        public const string AudiosResourcePath = "Audios";                                  // 语音资源路径
        public const string DatabasesResourcePath = "Databases";                            // 其它XMLs数据库路径

        public const string PrefabsResourcePath = "Prefabs";                                // 预制资源
        /// <summary>
        /// Composed at compile time, giving 'Prefabs/Lights'. The other prefab constants nest the
        /// same way, e.g. PrefabsJiaoFeiResourcePath becomes 'Prefabs/Scenes/JiaoFei' and
        /// PrefabsUIsWidgetsResourcePath 'Prefabs/UIs/Widgets'.
        /// </summary>
        public const string PrefabsLightsResourcePath = PrefabsResourcePath + "/Lights";    // 预制灯
        public const string PrefabsCamerasResourcePath = PrefabsResourcePath + "/Cameras";  // 预制相机
        public const string PrefabsEffectsResourcePath = PrefabsResourcePath + "/Effects";  // 预制特效模型
        public const string PrefabsUIEffectsResourcePath = PrefabsResourcePath + "/UIEffects";  // 预制UI特效模型
        public const string PrefabsScenesResourcePath = PrefabsResourcePath + "/Scenes";    // 预制场景
        public const string PrefabsJiaoFeiResourcePath = PrefabsScenesResourcePath + "/JiaoFei";// 预制角斧图
        public const string PrefabsRolesTankResourcePath = PrefabsResourcePath + "/Roles/Tank";    // 预制坦克角色
        /// <summary>
        /// IsUIPrefabPath treats any path containing this string or PrefabsUIEffectsResourcePath as
        /// a UI prefab. Most element-view getters below are built on it.
        /// </summary>
        public const string PrefabsUIsResourcePath = PrefabsResourcePath + "/UIs";          // 预制UIview
        public const string PrefabsUIsWidgetsResourcePath = PrefabsUIsResourcePath + "/Widgets";// 预制UIWidget
        public const string UISpritesResourcePath = "UI/Atlases";                           // 图集资源
        public const string UISkinsResourcePath = "UI/Skins";                               // UI皮肤库资源
        public const string UIMaterialsResourcePath = "UI/Materials";                       // materials
        public const string UITexturesResourcePath = "UI/Textures";                         // 图片动画Textures
        public const string EffectUIAnimationsNonReferencesPath = "EffectsUI/Animations/NonReferences";    // 特效Textures
        public const string ModelsResourcePath = "Models";                                  // 模型/动画资源
        public const string EffectsTexturesResourcePath = "Effects/Textures";               // 特效Textures
        public const string EffectsUIsTexturesResourcePath = "EffectsUI/Textures";          // 特效Textures
        
        // Tank纹理资源路径
        public const string TankTextureResourcePath = "Models/Roles/Tanks/Textures/Base";
        public const string TankLowTextureResourcePath = "Models/Roles/Tanks/Textures/Base_Low";
        public const string TankBlendTextureResourcePath = "Models/Roles/Tanks/Textures/Blend";
        /// <summary>
        /// TankDeathTextureResourcePath appends 'TankModel_DeathBlend' to this Mask folder.
        /// </summary>
        public const string TankMaskTextureResourcePath = "Models/Roles/Tanks/Textures/Mask";

        // 配置数据资源路径集合
        public static readonly string PublicTableFileResourcePath;                          // 公用数据(发放加密)
        /// <summary>
        /// These table paths are assigned in the static constructor as 'Bytes/&lt;Name&gt;.bytes',
        /// extension included, like the const Shell* paths below.
        /// </summary>
        public static readonly string ClientTableFileResourcePath;                          // 客户端数据(发放加密)
        public static readonly string LanguageTableFileResourcePath;                        // 语言表数据
        public static readonly string AllConfigFileResourcePath;                            // 所有配置数据(发放加密)

        public const string ShellAllTableFileResourcePath = "Bytes/ShellAllTableData.bytes";//壳内配置数据(发放加密)
        public const string ShellAllConfigFileResourcePath = "Bytes/ShellAllConfigData.bytes";
        /// <summary>
        /// Resolves at compile time to 'Prefabs/UIs/UICanvas.prefab', keeping the extension.
        /// </summary>
        public const string UICanvasResourcePath = PrefabsUIsResourcePath + "/UICanvas.prefab";
        // 存档目录文件路径集合
        public static readonly string AppInfoFilePath;                                      // 本地应用信息[com.abc.app/archive/AppInfo.json]
        /// <summary>
        /// Created on disk by the static constructor. App info, notices, server list, patch version
        /// and idiom folders sit directly in it, while hot-update files go into the per-version
        /// subfolder.
        /// </summary>
        public static readonly string ArchivePath;                                          // 存档资源目录[PersistentDataPath/archive]
        /// <summary>
        /// ArchivePath plus a subfolder named by the string from Version.GetAndroidAppVersion().
        /// GetArchivePathFromAssetPath, GetFullPathFromArchivePath and GetArchivePathFromFullPath
        /// all anchor on it. Only ArchivePath is created by the constructor, not this subfolder.
        /// </summary>
        public static readonly string DownloadArchivePath;                                  // 下载存档目录[ArchivePath/Version.GameVersion]
        
        public const string AppInfoName = "appinfo.json";                                   // 存放客户端信息json名字
        public const string PatchVersionName = "patchversion.json";                          // 版本在 ArchivePath  目录
        /// <summary>
        /// Set to ArchivePath/patchversion.json. It lies outside the per-version subfolder, so it
        /// is the same file whatever version string is current.
        /// </summary>
        public static string PatchVersionPath;
        /// <summary>
        /// The file-name fields are mutable, but each matching *Path is computed once in the static
        /// constructor from the initial name. Reassigning a name later leaves its path unchanged,
        /// except ServerListFileName, which SetServerList updates together with ServerListFilePath.
        /// </summary>
        public static string AfficheFileName = "affiche.json";                              // 公告文件名
        public static string AfficheFilePath;                                               // 公告文件路径
        public const string AfficheAfterLoginFileName = "afficheAfterLogin.json";           // 登录后下载下来的 公告文件名
        public static readonly string AfficheAfterLoginFilePath;                            // 登录后下载下来的 公告文件路径
        public static string ServerListFileName = "serverlist.json";                        // 服务器列表
        public static string ServerListFilePath;                                            // 服务器列表存储路径

        public static string UpdateTableDataName = "updatetable.bytes";                     // 更新数据文件
        /// <summary>
        /// UpdateTableDataPath, UpdateConfigPath and InjectFixCodePath take the version string as a
        /// middle segment. For a version string with no slashes, each equals DownloadArchivePath
        /// joined with its file name.
        /// </summary>
        public static string UpdateTableDataPath;                                           // 更新数据文件存储路径
        public static string UpdateConfigName = "updateconfig.bytes";                       // 更新配置文件                                                      
        public static string UpdateConfigPath;                                              // 更新配置文件存储路径
        public static string InjectFixCodeName = "assembly-csharp.patch.bytes";             // 热更代码文件
        public static string InjectFixCodePath;                                             // 热更代码文件存储路径

        // 下载VerVersion - 说文解字 快速字典资源文件夹名称定义
        public static string IdiomFolderName = "idioms";
        /// <summary>
        /// The idiom folder names are joined directly under ArchivePath in the static constructor,
        /// so, unlike the hot-update files, they are shared by all versions.
        /// </summary>
        public static string IdiomExplainFolderName = "idiomsExplain";
        public static string IdiomDictionariesName = "idiomDictionaries";

        // 快速解析字典存储地址
        public static string IdiomFolderPath;
        public static string IdiomExplainFolderPath;
        public static string IdiomDictionariesFolderPath;
        // 快速解析字典cdn目录
        public static string IdiomCDNFilePath = "https://cdn.example/smallgame/chengyu/idioms/chengyu{0}.json";
        /// <summary>
        /// Both CDN strings are composite format strings with a single {0} slot that the caller
        /// fills.
        /// </summary>
        public static string IdiomExplainCDNFilePath = "https://cdn.example/smallgame/chengyu/idiomsExplain/idiomExplain{0}.json";
        // 配置文件资源路径集合
        public static string BuildPackageDataFilePath
        {
            get
            {
                // RootPath ends in an unnormalized '../' segment, so this yields e.g.
                // '/proj/Assets/../BuildTools/Tools/BuildPackageData.json'. File APIs resolve it,
                // but an ordinal comparison with a normalized path will not match.
                return CombinePath(RootPath, "BuildTools/Tools/BuildPackageData.json");
            }
        }

        /// <summary>
        /// The Configs subfolders are getters that rebuild the string on each read.
        /// UIConfigResourcePath chains through this one to 'Configs/UIs/UIConfig.json'.
        /// </summary>
        public static string UIConfigsResourcePath
        {
            get
            {
                return CombinePath(ConfigsResourcePath, "UIs");
            }
        }

        public static string SceneConfigsResourcePath
        {
            get
            {
                return CombinePath(ConfigsResourcePath, "Scenes");
            }
        }

        public static string FuBenConfigsResourcePath
        {
            get
            {
                return CombinePath(ConfigsResourcePath, "FuBen");
            }
        }

        /// <summary>
        /// Like the other battle-record getters, this keeps '.bytes' under the Bytes folder:
        /// 'Bytes/BeginnerGuideFirstBattleRecord.bytes'.
        /// </summary>
        public static string BeginnerGuideFirstBattleRecordResourcePath
        {
            get
            {
                return CombinePath(BytesResourcePath, "BeginnerGuideFirstBattleRecord.bytes");
            }
        }

        public static string BeginnerGuideBattleSecondRecordResourcePath
        {
            get
            {
                return CombinePath(BytesResourcePath, "BeginnerGuideSecondBattleRecord.bytes");
            }
        }

        public static string ZJMonsterBattleRecordResourcePath
        {
            get
            {
                return CombinePath(BytesResourcePath, "ZJMonsterBattleRecord.bytes");
            }
        }

        public static string ZhenYingJunTunBattleRecordResourcePath
        {
            get
            {
                return CombinePath(BytesResourcePath, "ZhenYingJunTunBattleRecord.bytes");
            }
        }

        public static string UIConfigResourcePath
        {
            get
            {
                return CombinePath(UIConfigsResourcePath, "UIConfig.json");
            }
        }

        public static string UIDynamicEffectConfigResourcePath
        {
            get
            {
                // The nested 'UIEffect/' part travels inside one segment, and CombinePath keeps it
                // as is: 'Configs/UIs/UIEffect/UIDynamicEffectConfig.json'.
                return CombinePath(UIConfigsResourcePath, "UIEffect/UIDynamicEffectConfig.json");
            }
        }

        public static string GlobalSceneConfigResourcePath
        {
            get
            {
                return CombinePath(SceneConfigsResourcePath, "GlobalScene.json");
            }
        }

        // 分享图片资源[存储图片的路径]
        public static string ShareResourcePath
        {
            // Points at a bundled image under Resources/Bytes, whereas ShareDocumentPath points at
            // a writable file on disk.
            get
            {
                return CombinePath(BytesResourcePath, "ShareImage.bytes");
            }
        }

        public static string ShareDocumentPath
        {
            get
            {
                // Placed directly in PersistentDataPath, not under SharePath.
                return CombinePath(PersistentDataPath, "ShareImage.jpg");
            }
        }

        public static string FullScreenUIViewResourcePath
        {
            get
            {
                // Widget prefab getters keep '.prefab' and nest under Prefabs/UIs/Widgets, e.g.
                // 'Prefabs/UIs/Widgets/UIView/FullScreenUIView.prefab'.
                return CombinePath(PrefabsUIsWidgetsResourcePath, "UIView/FullScreenUIView.prefab");
            }
        }

        public static string PopUpUIViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "UIView/PopUpUIView.prefab");
            }
        }

        public static string LinkImageTextResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/LinkImageText.prefab");
            }
        }

        public static string BmpFontTextResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/BmpFontText.prefab");
            }
        }

        public static string GradientTextResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/GradientText.prefab");
            }
        }

        public static string ScrollViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ScrollView.prefab");
            }
        }

        public static string SmartScrollViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/SmartScrollView.prefab");
            }
        }

        public static string MultiSmartScrollViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/MultiSmartScrollView.prefab");
            }
        }

        public static string TextSliderResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/TextSlider.prefab");
            }
        }

        public static string EffectUIAnimationsCombetTextsPath
        {
            get
            {
                // Names a folder, not a file: 'EffectsUI/Animations/NonReferences/CombetTexts',
                // with no extension.
                return CombinePath(EffectUIAnimationsNonReferencesPath, "CombetTexts");
            }
        }

        public static string EffectUITankChouKaAnimationsResourcePath
        {
            get
            {
                // The animator-controller paths keep their '.controller' extension.
                return CombinePath(EffectUIAnimationsNonReferencesPath, "UITank_ChouKa_XiYou_Move.controller");
            }
        }

        public static string EffectUITankDrawShowAnimationsResourcePath
        {
            get
            {
                return CombinePath(EffectUIAnimationsNonReferencesPath, "TankDrawShowUIView_1.controller");
            }
        }

        public static string MultiTextSliderResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/MultiTextSlider.prefab");
            }
        }

        public static string ToggleGroupResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ToggleGroup.prefab");
            }
        }

        public static string ToggleSmartScrollViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/ToggleSmartScrollView.prefab");
            }
        }

        public static string UIContentResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "BuiltIn/UIContent.prefab");
            }
        }

        public static string CountSelectorResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/CountSelector.prefab");
            }
        }

        public static string BoxProgressResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/BoxProgress.prefab");
            }
        }

        public static string MatterIconViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/MatterIconView.prefab");
            }
        }

        public static string MaxOverLapMatterIconViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/MaxOverLapMatterIconView.prefab");
            }
        }

        public static string MenuResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/Menu.prefab");
            }
        }

        public static string PlayerHeadResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/PlayerHeadView.prefab");
            }
        }

        public static string QiPaoResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsWidgetsResourcePath, "Function/QiPao.prefab");
            }
        }

        public static string CameraMaskResourcePath
        {
            get
            {
                // Resolves to 'Prefabs/Cameras/Other/CameraMask_Skill.prefab'.
                return CombinePath(PrefabsCamerasResourcePath, "Other/CameraMask_Skill.prefab");
            }
        }

        public static string UI3DLightResourcePath
        {
            get
            {
                // No extension is added here, unlike the widget getters:
                // 'Prefabs/Lights/UI3DLight'.
                return CombinePath(PrefabsLightsResourcePath, "UI3DLight");
            }
        }

        public static string UIGreyMaterialResourcePath
        {
            get
            {
                // Material paths keep '.mat', e.g. 'UI/Materials/UIGrey.mat'.
                return CombinePath(UIMaterialsResourcePath, "UIGrey.mat");
            }
        }

        public static string UIGrey1MaterialResourcePath
        {
            get
            {
                return CombinePath(UIMaterialsResourcePath, "UIGrey1.mat");
            }
        }
        public static string UI3DActorRenderTextureResourcePath
        {
            get
            {
                // Resolves to 'UI/Textures/UI3DActor.renderTexture', extension included.
                return CombinePath(UITexturesResourcePath, "UI3DActor.renderTexture");
            }
        }
        public static string UIMovieRenderTextureResourcePath
        {
            get
            {
                return CombinePath(UITexturesResourcePath, "Movie.renderTexture");
            }
        }
        // 大厅场景的4k背景图
        public static string HallBackgroundResourcePath
        {
            get
            {
                // 'Prefabs/Scenes/ZhuCheng/HallRender_Back', without extension.
                return CombinePath(PrefabsScenesResourcePath, "ZhuCheng/HallRender_Back");
            }
        }

        public static bool IsUIPrefabPath(string resourcePath)
        {
            // Null or empty returns false before Contains runs, so no exception is thrown.
            // Matching is a case-sensitive substring test anywhere in the string:
            // 'Prefabs/UIs/Login/X' and 'Assets/Resources/Prefabs/UIEffects/Y.prefab' both give
            // true, 'prefabs/uis/x' gives false.
            return !string.IsNullOrEmpty(resourcePath) && (resourcePath.Contains(PrefabsUIsResourcePath) || resourcePath.Contains(PrefabsUIEffectsResourcePath));
        }

        public static string GameNoticeToggleElementViewResourcePath
        {
            get
            {
                // The element-view getters below carry no extension and sit under Prefabs/UIs, so
                // each also passes IsUIPrefabPath.
                return CombinePath(PrefabsUIsResourcePath, "Login/GameNoticeToggleElementView");
            }
        }
        // 合眼大厅启动页。
        public static string EliminateHallScenePartElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "Eliminate/EliminateHallScenePart");
            }
        }

        public static string RoleTuJianElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/RoleTuJianElementView");
            }
        }

        public static string QuestionElementViewResourcePath
        {
            get
            {
                // Returns the string with '{0}' still in it. Formatting with 3 gives
                // 'Prefabs/UIs/MainLogic/Levels/Level3'. RoleElementViewResourcePath works the
                // same way.
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/Levels/Level{0}");
            }
        }

        public static string RoleElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/RoleLevels/RoleLevel{0}");
            }
        }

        public static string StageElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/ElementViews/StageElementView");
            }
        }

        public static string LevelElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/LevelElementView");
            }
        }

        public static string RedEnvelopeElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "RedPacket/RedEnvelope1");
            }
        }

        public static string LevelConfigsResourcePath
        {
            get
            {
                // 'Configs/Levels/level{0}.bytes': it keeps both the format slot and the
                // extension.
                return CombinePath(ConfigsResourcePath, "Levels/level{0}.bytes");
            }
        }

        public static string EditorChunkListElementViewResourcePath
        {
            get
            {
                // The editor views share the 'Prefabs/UIs/MainLogic/EditorViews' prefix.
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/EditorViews/ChunkListElementView");
            }
        }

        public static string ChunkEditorPanelResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/EditorViews/ChunkEditorPanel");
            }
        }

        public static string ChunkElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/ElementViews/ChunkElementView");
            }
        }
        public static string CellElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/ElementViews/CellElementView");
            }
        }

        public static string ThemeElementViewResourcePath
        {
            get
            {
                return CombinePath(PrefabsUIsResourcePath, "MainLogic/ElementViews/ThemeElementView");
            }
        }

        public static string GetFullPathFromAssetPathWithExtension(string assetPath)
        {
            // 'Assets/Resources/UI/A.prefab' becomes 'UI/A.prefab', then
            // '<AssetsPath>/Resources/UI/A.prefab'. An asset path outside Assets/Resources becomes
            // an empty resource path, so the result is just '<AssetsPath>/Resources/' rather than
            // an error.
            return GetFullPathFromResourcePath(GetResourcePathFromAssetPathWithExtension(assetPath));
        }

        public static string GetFullPathFromAssetPath(string assetPath)
        {
            // Same chain, but the extension is dropped first: 'Assets/Resources/UI/A.prefab' maps
            // to '<AssetsPath>/Resources/UI/A', which has no extension on disk.
            return GetFullPathFromResourcePath(GetResourcePathFromAssetPath(assetPath));
        }

        /// <summary>
        /// 获取磁盘文件路径
        /// resourcePath: UI/UITest.prefab -> AssetsPath/Resources/UI/UITest.prefab
        /// </summary>
        public static string GetFullPathFromResourcePath(string resourcePath)
        {
            // A pure string join with no disk check. CombinePath turns any backslashes in
            // resourcePath into '/'.
            return CombinePath(AssetsPath, ResourcesName, resourcePath);
        }

        /// <summary>
        /// 获取AssetsPath相对路径
        /// fileFullPath: AssetsPath/Resources/UI/UITest.prefab -> Resources/UI/UITest.prefab
        /// </summary>
        public static string GetResourcePathFromFullPath(string fileFullPath)
        {
            // Relative to the Resources folder: '<AssetsPath>/Resources/UI/T.prefab' gives
            // 'UI/T.prefab'. A file outside Resources gives a '../'-style path, not an empty
            // string.
            return MakeRelativePath(CombinePath(AssetsPath, ResourcesName), fileFullPath);
        }

        public static string GetAssetPathFromFullPath(string fileFullPath)
        {
            // Prefixes the part below AssetsPath with 'Assets':
            // '<AssetsPath>/Resources/UI/T.prefab' becomes 'Assets/Resources/UI/T.prefab'.
            return CombinePath(AssetsName, MakeRelativePath(AssetsPath, fileFullPath));
        }

        /// <summary>
        // 补丁BundleKey
        // Assets/Resources/com/abc/io/file.exb -> assets_resources_com_abc_io_file.exb
        // assets_resources_com_abc_io_file.exb -> Assets/Resources/com/abc/io/file.exb
        // 相同的assetPath对应唯一的key
        // 反之可能存在差异
        /// </summary>
        public static string GetPatchBundleKeyFromAssetPath(string assetPath)
        {
            // Trim runs after the separators are replaced, and lowercasing makes differently cased
            // asset paths share one key.
            return assetPath.Replace("/", "_").Replace("\\", "_").Trim().ToLower();
        }

        public static string GetAssetPathFromPatchBundleKey(string patchBundleKey)
        {
            // Every '_' becomes '/', and the case is not restored. So 'Assets/UI/btn_ok.png'
            // becomes the key 'assets_ui_btn_ok.png', which converts back to
            // 'assets/ui/btn/ok.png'.
            return patchBundleKey.Replace("_", "/");
        }

        public static string GetArchivePathFromAssetPath(string assetPath)
        {
            // Lowercases the whole asset path, so archived files are stored in lowercase:
            // 'Assets/StreamingAssets/UI.ab' maps to DownloadArchivePath +
            // '/assets/streamingassets/ui.ab'.
            return CombinePath(DownloadArchivePath, assetPath.ToLower());
        }

        public static string GetResourcePathFromAssetPath(string assetPath)
        {
            // Case-sensitive prefix test. 'Assets/Resources/UI/Test.prefab' loses its extension,
            // then the 16-character prefix, then the leading '/', giving 'UI/Test'. Anything else
            // gives ''.
            if (assetPath.StartsWith(ResourcesAssetPath))
                return Path.ChangeExtension(assetPath, null).Substring(ResourcesAssetPath.Length).TrimStart('/');

            return string.Empty;
        }

        public static string GetResourcePathFromAssetPathWithExtension(string assetPath)
        {
            // Same prefix stripping but the extension is kept: 'Assets/Resources/UI/Test.prefab'
            // gives 'UI/Test.prefab'.
            if (assetPath.StartsWith(ResourcesAssetPath))
                return assetPath.Substring(ResourcesAssetPath.Length).TrimStart('/');

            return string.Empty;
        }

        public static string GetAssetPathFromResourcePath(string resourcePath)
        {
            // Does not re-add an extension: 'UI/Test' becomes 'Assets/Resources/UI/Test'.
            return CombinePath(ResourcesAssetPath, resourcePath);
        }

        public static string GetPrefabPathFromResourcePath(string assetPath)
        {
            // Takes a resource path that begins with 'Prefabs': 'Prefabs/UIs/Login.prefab' gives
            // 'UIs/Login'. Any other prefix gives ''.
            if (assetPath.StartsWith(PrefabsResourcePath))
                return Path.ChangeExtension(assetPath, null).Substring(PrefabsResourcePath.Length).TrimStart('/');

            return string.Empty;
        }

        public static string GetResourcePathFromPrefabPath(string prefabPath)
        {
            // Re-adds only the folder: 'UIs/Login' becomes 'Prefabs/UIs/Login'.
            return CombinePath(PrefabsResourcePath, prefabPath);
        }

        /// <summary>
        /// 音频路径获取
        /// audioPath: Attack01       ->  Audios/Attack01
        /// </summary>
        public static string GetResourcePathFromAudioPath(string audioPath)
        {
            return CombinePath(AudiosResourcePath, audioPath);
        }

        public static string GetStreamingAssetsBundlePath(string filePath)
        {
            // Paths outside the streaming-assets folder are returned untouched. For matching paths
            // the remainder is rebased under 'Assets/StreamingAssets' and looked up in the
            // download archive: with prefix 'S/', 'S/ui/main.ab' is checked at DownloadArchivePath
            // + '/assets/streamingassets/ui/main.ab'.
            if (!filePath.StartsWith(StreamingAssetsWWWPath))
                return filePath;
        
            string archivePath = GetArchivePathFromAssetPath(
                CombinePath(AssetsName, StreamingAssetsName, filePath.Substring(StreamingAssetsWWWPath.Length)).TrimStart('/'));
            // Checked on disk on every call. A downloaded copy, when present, takes precedence;
            // otherwise the original streaming path is returned.
            if (!File.Exists(archivePath))
                return filePath;

            return archivePath;
        }

        public static string GetFullPathFromArchivePath(string fileArchivePath)
        {
            // Joins an archive-relative path under the per-version download folder, with no disk
            // check.
            return CombinePath(DownloadArchivePath, fileArchivePath);
        }

        public static string GetArchivePathFromFullPath(string fileFullPath)
        {
            // Prefix strip against DownloadArchivePath, e.g. '<DownloadArchivePath>/assets/x.ab'
            // gives 'assets/x.ab'. Paths outside it give ''.
            if (fileFullPath.StartsWith(DownloadArchivePath))
                return fileFullPath.Substring(DownloadArchivePath.Length).TrimStart('/');

            return string.Empty;
        }

        /// <summary>
        /// 游戏资讯公告文件：在CDN服务器路径下
        /// </summary>
        public static string GuangBoDownloadUrl
        {
            get
            {
                // TrimEnd removes any trailing slashes from the configured base, so exactly one
                // '/' precedes 'guangbo.json' whether or not the base ends with one.
                return ConfigManager.AppInfoConfig.CDNServerBaseURL.TrimEnd('/') + "/guangbo.json";
            }
        }

        /// <summary>
        /// 上传日志服务器路径
        /// </summary>
        public static string LogUploadUrl
        {
            get
            {
                // Returned as configured, with nothing appended, and reread from the config
                // manager on each access.
                return ManagerMediator.ConfigManager.ClientConfig.UploadServerBaseURL;
            }
        }

        /// <summary>
        /// 坦克死亡过程的图片资源
        /// </summary>
        public static string TankDeathTextureResourcePath
        {
            get
            {
                // Resolves to 'Models/Roles/Tanks/Textures/Mask/TankModel_DeathBlend', without
                // extension.
                return CombinePath(TankMaskTextureResourcePath, "TankModel_DeathBlend");
            }
        }

        #region static constructors
        /// <summary>
        /// Runs before the first use of any PathUtils member. Field initializers such as
        /// AfficheFileName and ServerListFileName have already run by then, so the file names read
        /// below are set. Assignments follow dependency order.
        /// </summary>
        static PathUtils()
        {
            PersistentDataPath = Application.persistentDataPath;
            // Each derived path needs PersistentDataPath assigned first. A null segment would make
            // CombinePath throw on its Replace call.
            TempPath = PathUtils.CombinePath(PathUtils.PersistentDataPath, "temp");
            GameRecordPath = PathUtils.CombinePath(PathUtils.PersistentDataPath, "GameRecord");
            SharePath = PathUtils.CombinePath(PathUtils.PersistentDataPath, "Share");
            // AssetsPath is assigned before anything in this class reads it, including RootPath
            // and the disk-path converters.
            AssetsPath = Application.dataPath;
            StreamingAssetsPath = Application.dataPath + "!assets";
            // The separator is appended here so that stripping this prefix in
            // GetStreamingAssetsBundlePath leaves no leading separator.
            StreamingAssetsWWWPath = Application.streamingAssetsPath + Path.DirectorySeparatorChar;

            // 配置数据资源路径集合
            PublicTableFileResourcePath = PathUtils.CombinePath(BytesResourcePath, "PublicTableData.bytes");    // 公用数据(发放加密)
            // These four table paths are plain 'Bytes/<Name>.bytes' strings and do not depend on
            // disk paths.
            ClientTableFileResourcePath = PathUtils.CombinePath(BytesResourcePath, "ClientTableData.bytes");        //客户端数据(发放加密)
            LanguageTableFileResourcePath = PathUtils.CombinePath(BytesResourcePath, "LanguageTableData.bytes");    // 语言表数据
            AllConfigFileResourcePath = PathUtils.CombinePath(BytesResourcePath, "AllConfigData.bytes");                // 所有配置数据(发放加密)

            ArchivePath = PathUtils.CombinePath(PathUtils.PersistentDataPath, "archive");
            // ArchivePath must be set before PatchVersionPath and every archive-based path below.
            PatchVersionPath = PathUtils.CombinePath(PathUtils.ArchivePath, PatchVersionName);
            // Creates the archive folder, and any missing parents, as soon as the class is first
            // used. The per-version download subfolder assigned next is not created here.
            DirectoryCreate(ArchivePath);

            // 兼容存档版本降级.
            DownloadArchivePath = CombinePath(ArchivePath, Version.GetAndroidAppVersion());

            // Notice, app-info and server-list files live directly in ArchivePath, so they are
            // shared by all version subfolders.
            AppInfoFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, AppInfoName);
            AfficheFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, AfficheFileName);
            AfficheAfterLoginFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, AfficheAfterLoginFileName);
            // Uses ServerListFileName's initial value. SetServerList can later replace both the
            // name and this path.
            ServerListFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, ServerListFileName);

            // 热更文件确定存储路径.
            UpdateTableDataPath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), UpdateTableDataName);
            // Version.GetAndroidAppVersion() is called again for each hot-update path. Its result
            // forms the same subfolder as DownloadArchivePath.
            UpdateConfigPath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), UpdateConfigName);
            InjectFixCodePath = CombinePath(ArchivePath, Version.GetAndroidAppVersion(), InjectFixCodeName);

            // 说文解字存储路径.
            IdiomFolderPath = PathUtils.CombinePath(PathUtils.ArchivePath, IdiomFolderName);
            // Idiom folders are only named here, not created.
            IdiomExplainFolderPath = PathUtils.CombinePath(PathUtils.ArchivePath, IdiomExplainFolderName);
            IdiomDictionariesFolderPath = PathUtils.CombinePath(PathUtils.ArchivePath, IdiomDictionariesName);
        }
        #endregion
        public static void SetServerList(string serverList)
        {
            // Updates the name and the path together so they stay in step. serverList must be
            // non-null, because CombinePath calls Replace on every segment.
            ServerListFileName = serverList;
            ServerListFilePath = PathUtils.CombinePath(PathUtils.ArchivePath, ServerListFileName);
        }
        #region directories

        /// <summary>
        /// Create directory
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static void DirectoryCreate(string dirName, bool recursive = true)
        {
            // Quick exit when the folder already exists, so no DirectoryInfo is built.
            if (Directory.Exists(dirName))
                return;

            DirectoryCreate(new DirectoryInfo(dirName), recursive);
        }

        /// <summary>
        /// Create directory and info "dirInfo"
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static void DirectoryCreate(DirectoryInfo dirInfo, bool recursive = true)
        {   
            if (dirInfo.Exists)
                return;

            // With recursive set, missing ancestors are created first, top down, by recursing on
            // Parent until one exists or Parent is null at the root.
            if (recursive && dirInfo.Parent != null && !dirInfo.Parent.Exists)
                DirectoryCreate(dirInfo.Parent, recursive);
            
            dirInfo.Create();
        }

        /// <summary>
        /// Move directory
        /// </summary>
        public static void DirectoryMove(string sourceDirName, string destDirName)
        {
            // No-op if the source is missing. The move is a copy followed by a delete: if the copy
            // throws, the delete never runs and the source stays. The two steps are not atomic.
            if (!Directory.Exists(sourceDirName))
                return;

            DirectoryCopy(sourceDirName, destDirName);
            DirectoryDelete(sourceDirName, true);
        }

        /// <summary>
        /// Copy directory
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName)
        {
            if (!Directory.Exists(sourceDirName))
                return;
        
            if (!Directory.Exists(destDirName))
                Directory.CreateDirectory(destDirName);

            // Walks every file recursively and rebuilds its relative path under destDirName:
            // source '/a' and file '/a/b/c.txt' give 'b/c.txt', then '/dst/b/c.txt'. Each copy is
            // handed to FileUtils.FileCopy.
            foreach (string fileFullPath in GetFilesInDirectory(sourceDirName))
            {
                string filePath = MakeRelativePath(sourceDirName, fileFullPath);
                string destFilePath = CombinePath(destDirName, filePath);
                FileUtils.FileCopy(fileFullPath, destFilePath);
            }
        }

        /// <summary>
        /// Delete directory by dirName
        /// </summary>
        public static void DirectoryDelete(string dirName, bool recursive = true)
        {
            if (!Directory.Exists(dirName))
                return;

            // Children go first, because Directory.Delete without its recursive flag only removes
            // empty folders. With recursive false and subfolders present, the final call throws.
            if (recursive)
            {
                foreach (string subDir in Directory.GetDirectories(dirName))
                    DirectoryDelete(subDir, recursive);
            }

            foreach (string fileName in Directory.GetFiles(dirName))
            {
                FileAttributes attr = File.GetAttributes(fileName);
                // The read-only flag is cleared first, since File.Delete fails on read-only files.
                if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    File.SetAttributes(fileName, attr & ~FileAttributes.ReadOnly);
                File.Delete(fileName);
            }

            Directory.Delete(dirName);
        }

        /// <summary>
        /// Delete directory only files. 删除文件夹下的文件，支持搜索后缀
        /// </summary>
        public static void DirectoryDeleteOnlyFiles(string dirName, string pattern = "*")
        {
            if (!Directory.Exists(dirName))
                return;

            // Only top-level files matching pattern are removed. Subfolders and their files are
            // left alone, and read-only files are unlocked the same way as in DirectoryDelete.
            foreach (string fileName in Directory.GetFiles(dirName, pattern))
            {
                FileAttributes attr = File.GetAttributes(fileName);
                if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    File.SetAttributes(fileName, attr & ~FileAttributes.ReadOnly);
                File.Delete(fileName);
            }
        }


        #region GetFilesInDirectory

        [Obfuscation(Exclude = true)]
        public static List<string> GetFilesInDirectory(string dirName, string pattern = "*", bool recursive = true)
        {
            // Missing paths and plain files log an error and return an empty list instead of
            // throwing.
            if (!IsDirectory(dirName))
            {
                LogManager.LogError("GetFilesInDirectory path is not directory : ", dirName);
                return new List<string>();
            }

            return GetFilesInDirectory(new DirectoryInfo(dirName), pattern, recursive);
        }

        [Obfuscation(Exclude = true)]
        public static List<string> GetFilesInDirectory(DirectoryInfo directoryInfo, string pattern, bool recursive = true)
        {
            if (!IsDirectory(directoryInfo.FullName))
            {
                LogManager.LogError("GetFilesInDirectory path is not directory : ", directoryInfo.FullName);
                return new List<string>();
            }

            List<string> lstFilesPathName = new List<string>();
            if(!directoryInfo.Exists && pattern.Trim() == string.Empty)
                return lstFilesPathName;

            // A failure while listing this folder's files is logged, and the entries collected so
            // far are kept. The subfolder enumeration below is outside the try, so errors there
            // propagate to the caller.
            try
            {
                foreach (FileInfo fileInfo in directoryInfo.GetFiles(pattern))
                    lstFilesPathName.Add(fileInfo.FullName);
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }

             // 非递归方式
            if (!recursive)
                return lstFilesPathName;
                
            // 递归方式
            foreach(DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
                lstFilesPathName.AddRange(GetFilesInDirectory(subDirectoryInfo, pattern, true));
            
            // Entries are FileInfo.FullName values, absolute and in platform form. This folder's
            // files come first, then each subfolder's files, depth first.
            return lstFilesPathName;
        }

        [Obfuscation(Exclude = true)]
        public static List<string> GetFilesInDirectories(string[] dirNames, string pattern = "*", bool recursive = true)
        {
            if (dirNames == null || dirNames.Length == 0)
                return new List<string>();

            DirectoryInfo[] directoryInfos = new DirectoryInfo[dirNames.Length];
            for (int i = 0, count = dirNames.Length; i < count; i++)
            {
                // One invalid entry aborts the whole call with an empty list. The DirectoryInfo[]
                // overload instead skips that entry and continues.
                if (!IsDirectory(dirNames[i]))
                {
                    LogManager.LogError("GetFilesInDirectory path is not directory : ", dirNames[i]);
                    return new List<string>();
                }

                directoryInfos[i] = new DirectoryInfo(dirNames[i]);
            }

            return GetFilesInDirectories(directoryInfos, pattern, recursive);
        }

        [Obfuscation(Exclude = true)]
        public static List<string> GetFilesInDirectories(DirectoryInfo[] directoryInfos, string pattern, bool recursive = true)
        {
            List<string> lstFilesPathName = new List<string>();

            // Nothing removes duplicates, so overlapping inputs, such as a folder and one of its
            // subfolders, list the shared files twice.
            foreach (DirectoryInfo directoryInfo in directoryInfos)
            {
                if (!IsDirectory(directoryInfo.FullName))
                {
                    LogManager.LogError("GetFilesInDirectory path is not directory : ", directoryInfo.FullName);
                    continue;
                }

                if(!directoryInfo.Exists && pattern.Trim() == string.Empty)
                    continue;

                try
                {
                    foreach (FileInfo fileInfo in directoryInfo.GetFiles(pattern))
                        lstFilesPathName.Add(fileInfo.FullName);
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }

                 // 递归方式
                if (recursive)
                {
                    // Recursion hands off to the single-directory GetFilesInDirectory, which
                    // applies the same per-folder error handling.
                    foreach (DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
                        lstFilesPathName.AddRange(GetFilesInDirectory(subDirectoryInfo, pattern, true));
                }
            }

            return lstFilesPathName;
        }

        [Obfuscation(Exclude = true)]
        public static List<string> GetMultiFilesInDirectory(string dirName, string[] patterns, bool recursive = true)
        {
            if (!IsDirectory(dirName))
            {
                LogManager.LogError("GetMultiFilesInDirectory path is not directory : ", dirName);
                return new List<string>();
            }

            return GetMultiFilesInDirectory(new DirectoryInfo(dirName), patterns, recursive);
        }

        [Obfuscation(Exclude = true)]
        public static List<string> GetMultiFilesInDirectory(DirectoryInfo directoryInfo, string[] patterns, bool recursive = true)
        {
            if (!IsDirectory(directoryInfo.FullName))
            {
                LogManager.LogError("GetMultiFilesInDirectory path is not directory : ", directoryInfo.FullName);
                return new List<string>();
            }

            List<string> lstFilesPathName = new List<string>();
            // Runs one full walk per pattern and concatenates the results. The output is grouped
            // by pattern, and a file matching two patterns (e.g. '*.png' and '*') appears twice. A
            // null patterns array throws here.
            foreach (string pattern in patterns)
                lstFilesPathName.AddRange(GetFilesInDirectory(directoryInfo, pattern, recursive));

            return lstFilesPathName;
        }

        #endregion

        #region DeleteFilesInDirectory

        [Obfuscation(Exclude = true)]
        public static void DeleteFilesInDirectory(string dirName, string pattern, bool recursive = true)
        {
            if (!IsDirectory(dirName))
            {
                LogManager.LogError("DeleteFilesInDirectory path is not directory : ", dirName);
                return;
            }

            DeleteFilesInDirectory(new DirectoryInfo(dirName), pattern, recursive);
        }

        /// <summary>
        /// 删除文件夹下的文件，递归
        /// <param name="directoryInfo">删除的目录</param>
        /// <param name="pattern">搜索字符串，用于限制范围</param>
        /// </summary>
        [Obfuscation(Exclude = true)]
        public static void DeleteFilesInDirectory(DirectoryInfo directoryInfo, string pattern, bool isRecursion = true)
        {
            if (!IsDirectory(directoryInfo.FullName))
            {
                LogManager.LogError("DeleteFilesInDirectory path is not directory : ", directoryInfo.FullName);
                return;
            }

            // An empty or whitespace pattern deletes nothing and returns early. Folders themselves
            // are never removed, only the matching files.
            if(!directoryInfo.Exists || pattern.Trim() == string.Empty)
                return;

            try
            {
                // Read-only files are not unlocked here. The first failing delete ends this
                // folder's loop through the catch, leaving its later files, but recursion into
                // subfolders still runs.
                foreach (FileInfo fileInfo in directoryInfo.GetFiles(pattern))
                    fileInfo.Delete();
            }
            catch (Exception e)
            {
                LogManager.LogException(e);
            }

            // 非递归处理
            if (!isRecursion)
                return;

            // 递归处理
            foreach(DirectoryInfo subDirectoryInfo in directoryInfo.GetDirectories())
                DeleteFilesInDirectory(subDirectoryInfo, pattern, true);
        }

        #endregion

        #endregion

        #region paths

        /// <summary>
        /// 是否是目录
        /// </summary>
        public static bool IsDirectory(string path)
        {
            // Both checks touch the disk. A file path fails Directory.Exists, so attributes are
            // only read for existing directories.
            return Directory.Exists(path) && (File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory;
        }

        /// <summary>
        /// 是否是空目录
        /// </summary>
        /// <param name="path">Path.</param>
        public static bool IsEmptyDirectory(string path)
        {
            // Also returns true for missing paths and plain files. Files are counted recursively,
            // so a tree holding only empty subfolders counts as empty.
            return !IsDirectory(path) || GetFilesInDirectory(path, "*", true).Count <= 0;
        }

        /// <summary>
        /// Make Relative Path
        /// </summary>
        public static string MakeRelativePath(string fromPath, string toPath)
        {
            // Null or empty input gives '' rather than an exception.
            if (string.IsNullOrEmpty(fromPath) || string.IsNullOrEmpty(toPath))
                return string.Empty;

            // Full paths are needed because the Uri constructor below requires absolute paths.
            // Both ends are probed on disk, and anything that is not an existing directory is
            // replaced by its parent folder.
            string fromFullPath = Path.GetFullPath(fromPath);
            if (!IsDirectory(fromFullPath))
                fromFullPath = Path.GetDirectoryName(fromFullPath);

            string toFullPath = Path.GetFullPath(toPath);
            if (!IsDirectory(toFullPath))
                toFullPath = Path.GetDirectoryName(toFullPath);

            // GetDirectoryName returns null for a root, which ends the call here with ''.
            if (fromFullPath == null || toFullPath == null)
                return string.Empty;

            string relativePath;
            // When both resolve to the same folder, only the file name is returned: '/a' to
            // '/a/c.txt' gives 'c.txt'. If toPath is that folder itself, its own name is returned.
            if (new Uri(fromFullPath) == new Uri(toFullPath))
            {
                relativePath = Path.GetFileName(toPath);
            }
            else
            {
                // CombinePath yields 'from/.', which makes Uri treat the base as a folder. Without
                // it, MakeRelativeUri would resolve against the parent, so '/a' to '/a/b' would
                // give 'a/b' instead of 'b'.
                fromFullPath = CombinePath(fromFullPath, ".");
                Uri fromURI = new Uri(fromFullPath);
                Uri toURI = new Uri(toFullPath);

                // Unescaping restores characters such as spaces that Uri had escaped. The next
                // line swaps '/' for the platform separator, so on Windows a folder-only result
                // keeps backslashes.
                relativePath = Uri.UnescapeDataString(fromURI.MakeRelativeUri(toURI).ToString());
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);

                // For a file target the file name is re-added with CombinePath, which also turns
                // backslashes back into '/': '/a' to '/a/b/c.txt' gives 'b/c.txt'.
                if (!IsDirectory(toPath))
                    relativePath = CombinePath(relativePath, Path.GetFileName(toPath));
            }

            return relativePath;
        }

        /// <summary>
        /// Combine path
        /// </summary>
        public static string CombinePath(params string[] paths)
        {
            // An empty argument list logs and returns ''. A null element throws, because Replace
            // is called on each segment.
            if (paths.Length == 0)
            {
                LogManager.LogError("CombinePath paths is empty");
                return string.Empty;
            }

            // Backslashes in every segment become '/'. The first segment always gets a trailing
            // '/', so a single argument 'x' returns 'x/'.
            string firstPath = paths[0].Replace("\\", "/");
            StringBuilder stringBuilder = new StringBuilder();

            string separator = "/";
            if (!firstPath.EndsWith(separator))
                firstPath += separator;

            stringBuilder.Append(firstPath);
            for (int i = 1; i < paths.Length; i++)
            {
                // Only one leading '/' is removed from a later segment, so '//b' still contributes
                // a doubled separator.
                string path = paths[i].Replace("\\", "/");

                // start with split token
                if (path.StartsWith("/"))
                    path = path.Substring(1);

                // not last path, end with split token
                if (i != paths.Length - 1)
                {
                    // Middle segments end with exactly one '/', and the last segment keeps any
                    // trailing slash it has. For example, ('a\\b', '/c/', 'd') builds 'a/b/' +
                    // 'c/' + 'd' = 'a/b/c/d'.
                    if (path.EndsWith("/"))
                        path = path.Substring(0, path.Length - 1) + separator;
                    else
                        path += separator;
                }

                stringBuilder.Append(path);
            }

            return stringBuilder.ToString();
        }

        public static string GetPathWithoutExtension(string path)
        {
            if (string.IsNullOrEmpty(path))
                return path; // 路径为空，返回原路径

            // 找到最后一个“.”符号的位置
            int dotIndex = path.LastIndexOf('.');
            // A dot before the last separator belongs to a folder name, so 'v1.2/file' is returned
            // unchanged. 'dir/file.tar.gz' gives 'dir/file.tar', and '.hidden' gives ''.
            if (dotIndex < 0 || dotIndex < path.LastIndexOfAny(new[] { '/', '\\' }))
                return path; // 未找到后缀名，返回原路径

            return path.Substring(0, dotIndex);
        }

        public static string GetExtensionWithoutPoint(string name)
        {
            // Path.GetExtension returns '' or a string starting with '.', so 'icon.png' gives
            // '.png', then 'png'. A name without an extension gives ''.
            string extension = Path.GetExtension(name);
            if (string.IsNullOrEmpty(extension))
                return extension;
            
            if (extension[0] != '.')
                return extension;

            return extension.Substring(1);
        }
        
        public static string GetExtensionWithPoint(string name)
        {
            // Null or empty input is returned as given. Otherwise the result comes from
            // Path.GetExtension: 'a/b.tar.gz' gives '.gz' and 'README' gives ''.
            if (string.IsNullOrEmpty(name))
                return name;
            
            string extension = Path.GetExtension(name);
            if (!string.IsNullOrEmpty(extension) && !extension.StartsWith("."))
                return StringUtils.LinkText(".", extension);

            return extension;
        }

        /// <summary>
        /// 将路径字符转化为标准命名的字符
        /// </summary>
        public static string PathToNameString(string pathString)
        {
            // Same transform as GetPatchBundleKeyFromAssetPath: 'UI\\Main/Btn ' gives
            // 'ui_main_btn'. Trim runs after the replacements, so only outer whitespace is
            // removed.
            return pathString.Replace("/", "_").Replace("\\", "_").Trim().ToLower();
        }

        /// <summary>
        /// Delete Unity Directory
        /// </summary>
        public static void DeleteUnityDirectory(string path)
        {
            // Removes the folder, then the sibling '<path>.meta' file Unity keeps beside each
            // asset folder. FileDelete is called even when the folder did not exist.
            DirectoryDelete(path);
            FileUtils.FileDelete(path + ".meta");
        }
        
        /// <summary>
        /// Get Child Directorys
        /// path -- 目标目录路径
        /// </summary>
        public static DirectoryInfo[] GetChildDirectorys(string path)
        {
            // Lists immediate children only, not recursively. A missing path makes GetDirectories
            // throw DirectoryNotFoundException.
            DirectoryInfo di = new DirectoryInfo(path);

            return di.GetDirectories();
        }
        #endregion
    }
}
