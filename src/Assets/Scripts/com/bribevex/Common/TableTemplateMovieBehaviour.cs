/*
 * Holds one row of the movie behaviour table: a behaviour name used as the enum string, a note
 * used as the comment, a special type and a set of terrain, cover, combat-point, UI and physics
 * settings. MapData reads twelve columns in fixed order after the base fields, so that order must
 * match the table layout.
 */
using DataPacker;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Common
{
    public class TableTemplateMovieBehaviour : TableTemplateBase, ITableTemplateEnum
    {
        /// <summary>
        /// Members are implicitly numbered, with Death = 0 and Entrance = 1.
        /// </summary>
        public enum MovieBehaviourSpecialType
        {
            Death,
            Entrance
        }

        public string MovieBehaviourName;
        
        public string Note;
        
        public MovieBehaviourSpecialType SpecialType;
        public int ExtendedTerrainCount;
        public bool IsRandomTerrain;
        public bool IsLeaveForest;
        public bool IsLeaveBlindage;
        public SceneSubConfig.CombatPointType StandCombatPointType;
        public int TankUIShowId;
        public int NonTankUIShowId;
        /// <summary>
        /// Kept as a string, not an int id.
        /// </summary>
        public string TankHeadShowSpriteId;
        public bool IsUseRigidbody;

        public TableTemplateMovieBehaviour(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            
            s.Parse(LineIndex, ref MovieBehaviourName);
            s.Parse(LineIndex, ref Note);
            // The enum type's invalid value is passed to Parse alongside the field, as it is for
            // StandCombatPointType below.
            s.Parse(LineIndex, ref SpecialType, TypeUtils.GetEnumInvalid<MovieBehaviourSpecialType>());
            s.Parse(LineIndex, ref ExtendedTerrainCount);
            s.Parse(LineIndex, ref IsRandomTerrain);
            s.Parse(LineIndex, ref IsLeaveForest);
            s.Parse(LineIndex, ref IsLeaveBlindage);
            s.Parse(LineIndex, ref StandCombatPointType, TypeUtils.GetEnumInvalid<SceneSubConfig.CombatPointType>());
            s.Parse(LineIndex, ref TankUIShowId);
            s.Parse(LineIndex, ref NonTankUIShowId);
            s.Parse(LineIndex, ref TankHeadShowSpriteId);
            s.Parse(LineIndex, ref IsUseRigidbody);
        }

        public string EnumString
        {
            get { return MovieBehaviourName; }
        }

        public string Comment
        {
            get { return Note; }
        }
    }
}
