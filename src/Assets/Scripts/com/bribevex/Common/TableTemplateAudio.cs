/*
 * Holds one row of the audio table: an enum name, a raw audio path, the audio category, loop and
 * fade flags and a default volume. MapData reads these columns in order, then derives ResourcePath
 * from the raw path. EnumString exposes the enum name and Comment the raw path.
 */
using com.bribevex.SDK.Audio;
using DataPacker;


namespace com.bribevex.Common
{
    public class TableTemplateAudio : TableTemplateBase, ITableTemplateEnum
    {
        private string _audioEnumString;
        private string _audioPath;
        
        /// <summary>
        /// Set only at the end of MapData, so it stays null until the row has been mapped.
        /// </summary>
        public string ResourcePath { get; private set; }
        
        public AudioManager.AudioTypeSource.AudioType AudioType;
        public bool IsLoop;
        public bool IsFadeIn;
        public bool IsFadeOut;
        public float DefaultVolume;

        public TableTemplateAudio(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _audioEnumString);
            s.Parse(LineIndex, ref _audioPath);
            s.Parse(LineIndex, ref AudioType, TypeUtils.GetEnumInvalid<AudioManager.AudioTypeSource.AudioType>());
            s.Parse(LineIndex, ref IsLoop);
            s.Parse(LineIndex, ref IsFadeIn);
            s.Parse(LineIndex, ref IsFadeOut);
            s.Parse(LineIndex, ref DefaultVolume);
            
            // Derived after every column is read, because it depends on the freshly parsed
            // _audioPath.
            this.ResourcePath = PathUtils.GetResourcePathFromAudioPath(_audioPath);
        }

        public string EnumString {
            get { return _audioEnumString; }
        }

        public string Comment {
            get { return _audioPath; }
        }
    }
}
