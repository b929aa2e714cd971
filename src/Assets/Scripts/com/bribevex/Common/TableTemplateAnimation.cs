/*
 * Holds one row of the animation table: a name string that serves as both enum string and comment,
 * the model audio type tied to the animation, and a stop flag. MapData reads these columns in
 * order after the base fields.
 */
using com.bribevex.SDK;
using DataPacker;
using UnityEngine;

namespace com.bribevex.Common
{
    public class TableTemplateAnimation : TableTemplateBase, ITableTemplateEnum
    {
        private string _animationString;
        public TableTemplateModelAudio.AudioType AudioType;
        /// <summary>
        /// Read from the table as an int; any nonzero value makes StopPlayWhenAnimationStop true,
        /// for example 2 gives true and 0 gives false.
        /// </summary>
        private int _stopPlayWhenAnimationStop;
        public bool StopPlayWhenAnimationStop {
            get { return _stopPlayWhenAnimationStop != 0; }
        }
        
        public TableTemplateAnimation(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref _animationString);
            // The enum type's invalid value is passed to Parse alongside the field.
            s.Parse(LineIndex, ref AudioType, TypeUtils.GetEnumInvalid<TableTemplateModelAudio.AudioType>());
            s.Parse(LineIndex, ref _stopPlayWhenAnimationStop);
        }

        public string EnumString
        {
            get { return _animationString; }
        }

        public string Comment
        {
            get { return _animationString; }
        }
    }
}
