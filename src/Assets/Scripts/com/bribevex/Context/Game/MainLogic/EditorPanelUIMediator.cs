/*
 * Connects the editor panel's controls to MainLogicModel. The buttons add chunks, save the edited
 * level to JSON after validating it, load a level into the editor, and open the main UI to play
 * the typed level. Edits to the type-count field go straight to the model when editing ends.
 * Actions that change the chunk list end with View.Refresh, so the list and the counts match the
 * model.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.MainLogic
{
    public class EditorPanelUIMediator : MainLogicBaseUIMediator
    {        
        [Inject]
        public EditorPanelUIView View { get; set; }

        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            View.SpriteTypeCount.onEndEdit.AddListener(text => Model.EditorLevelData.TypeCount = StringUtils.ToInt(text));

            // The button map is filled before base.OnRegister runs, so it already exists for that
            // call.
            ViewEventTriggerActions = new System.Collections.Generic.Dictionary<SDK.UI.EventTriggerListener, System.Action>
            {
                {View.Quit, () => { UISignalManager.CloseUISignal.Dispatch(View.UIName); } },
                {View.ChunkAdd, () => {
                    // Created with the current count plus one, for example 4 for a level that has
                    // 3 chunks.
                    ChunkData data = new ChunkData(Model.EditorLevelData.ChunkDatas.Count + 1);
                    Model.EditorLevelData.AddChunkData(data);
                    View.Refresh();
                } },
                {View.LevelSave, () => {
                    if (string.IsNullOrEmpty(View.Level.text))
                    {
                        UISignalManager.ShowPromptSignal.Dispatch("请输入关卡！");
                        return;
                    }

                    if (string.IsNullOrEmpty(View.SpriteTypeCount.text) || StringUtils.ToInt(View.SpriteTypeCount.text) <= 0)
                    {
                        UISignalManager.ShowPromptSignal.Dispatch("请输入图片种类！");
                        return;
                    }

                    // Saving requires the cell total to divide evenly by EliminateCount. If that
                    // were 3, a level with 10 cells would be refused.
                    if (Model.EditorLevelData.CellCount % MainLogicModel.EliminateCount != 0)
                    {
                        UISignalManager.ShowPromptSignal.Dispatch(StringUtils.ToInt(View.Level.text)+ " 方块数量不是3的倍数  " + Model.EditorLevelData.CellCount);
                        return;
                    }

                    UISignalManager.ShowPromptSignal.Dispatch("保存成功！");
                    // The type count is copied from the field just before saving, so the file gets
                    // the typed value even when onEndEdit has not fired.
                    Model.EditorLevelData.TypeCount = StringUtils.ToInt(View.SpriteTypeCount.text);
                    Model.SaveLevelToJson(StringUtils.ToInt(View.Level.text));

                } },
                {View.LevelLoad, () => {
                    if (string.IsNullOrEmpty(View.LoadLevel.text))
                    {
                        UISignalManager.ShowPromptSignal.Dispatch("请输入关卡！");
                        return;
                    }

                    Model.LoadLevelByJson(StringUtils.ToInt(View.LoadLevel.text), (data)=> {

                        if(data == null)
                        {
                            UISignalManager.ShowPromptSignal.Dispatch(StringUtils.ToInt(View.LoadLevel.text) + "关卡不存在！");
                            return;
                        }
                        // The loaded level number is copied into the Level field, so a later save
                        // or test uses it.
                        View.Level.text = View.LoadLevel.text;

                        // The old data is cleared before it is replaced, and Refresh then rebuilds
                        // the chunk list from the new data.
                        Model.EditorLevelData.Clear();
                        Model.EditorLevelData = data;

                        View.Refresh();
                    });
                } },
                {View.Test, () => {
                    if (string.IsNullOrEmpty(View.Level.text))
                    {
                        UISignalManager.ShowPromptSignal.Dispatch("请输入关卡！");
                        return;
                    }

                    Model.Role.Level = StringUtils.ToInt(View.Level.text);
                    Model.SelectLevel = 0;
                    UISignalManager.OpenUISignal.Dispatch(new OpenUICommand.CommandParam{ UIName = UIDefine.Name.Main});
                } }
            };

            base.OnRegister();
        }


        public override void OnRemove()
        {
            base.OnRemove();

            View.OnClickSignal.RemoveListener(OnClick);

            // The button map is dropped when the mediator is removed.
            ViewEventTriggerActions = null;
        }
    }
}
