/*
 * Holds one row of the model table: resource path, death material path and its delay, linked model
 * audio and bullet ids, and two base texture paths. The first column after the base fields is
 * skipped.
 */
using DataPacker;


namespace com.bribevex.Common
{
	public class TableTemplateModel : TableTemplateBase 
    {	
		public string ModelResourcePath;
		public string DeadMatPath;
		public float DeadMatDelayTime;
		public int ModelAudioId;
		public int BulletId;
		public string BaseTexturePath;
		public string BaseLowTexturePath;

		public TableTemplateModel (int lineIndex) : base(lineIndex)
		{
		}

		public override void MapData(ITableSerializer s)
		{
			base.MapData (s);
			// Skips one column so that ModelResourcePath is read from the column after it.
			s.SkipField(LineIndex);
			s.Parse(LineIndex, ref ModelResourcePath);
			s.Parse(LineIndex, ref DeadMatPath);
			s.Parse(LineIndex, ref DeadMatDelayTime);
			s.Parse(LineIndex, ref ModelAudioId);
			s.Parse(LineIndex, ref BulletId);
			s.Parse(LineIndex, ref BaseTexturePath);
			s.Parse(LineIndex, ref BaseLowTexturePath);
		}
    }
}
