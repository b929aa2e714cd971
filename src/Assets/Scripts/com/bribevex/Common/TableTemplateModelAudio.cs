/*
 * Holds one row of the model audio table, mapping each AudioType to an AudioId. MapData reads one
 * int column per enum member, in declaration order, into a fixed array. GetAudioId indexes that
 * array by the enum value.
 */
using DataPacker;
using JetBrains.Annotations;

namespace com.bribevex.Common
{
    public class TableTemplateModelAudio : TableTemplateBase
    {
        public enum AudioType
        {
            YiDong = 0,
            KaiHuo,
            SiWang,
            MingZhong,
            JiChuan,
            WeiMingZhong,
            TiaoDan,
            TeXieKaiHuo,
            ShaChe
        }

        /// <summary>
        /// One slot per AudioType member, indexed by the member's int value; with YiDong = 0 and
        /// members numbered consecutively, ShaChe lands in slot 8.
        /// </summary>
        private readonly AudioId[] _audioTypes = new AudioId[TypeUtils.GetEnumCount<AudioType>()];

        public TableTemplateModelAudio(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            for (int i = 0; i < _audioTypes.Length; ++i)
            {
                // Starts at -1 before each read and is then cast to AudioId for the slot.
                var _audioValue = -1;
                s.Parse(LineIndex, ref _audioValue);
                _audioTypes[i] = (AudioId) _audioValue;
            }
        }

        /// <summary>
        /// An undefined value is logged and yields AudioId's invalid value instead of indexing the
        /// array. For example (AudioType)9 takes this path, while ShaChe (8) reads slot 8.
        /// </summary>
        [NotNull]
        public AudioId GetAudioId(AudioType audioType)
        {
            if (!TypeUtils.IsEnumDefined(audioType))
            {
                LogManager.LogError("Invalid audio type ", audioType);
                return TypeUtils.GetEnumInvalid<AudioId>();
            }

            return _audioTypes[(int) audioType];
        }
    }
}
