/*
 * Loads the client-only configuration tables from text files under the Client folder, one
 * DataInstance holder per table type, then signals completion through readFinishDelegate.
 * LoadOnlyClientData is a Unity coroutine. It issues LoadData calls in batches of ten and yields
 * WaitForEndOfFrame between batches, so the work is spread over several frames instead of all
 * landing in one. The readFinishDelegate field is the only state here. It has to be assigned
 * before the coroutine reaches its last step, because it is invoked without a null check.
 */
using JetBrains.Annotations;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using yvr.utility;
using FairyGUI;

namespace Shark
{
    public partial class DataProvider
    {
        //读取完成回调
        private ReadFinishDelegate readFinishDelegate;

        #region 加载本地资源
        /// <summary>
        /// Calling this method runs nothing until the enumerator is driven, normally through
        /// StartCoroutine, which makes each yield below suspend until the end of a frame. It loads
        /// 129 tables in 13 batches: twelve batches of ten and a final batch of nine, separated by
        /// 12 waits. Returning the enumerator does not mean loading is done; readFinishDelegate is
        /// the only completion signal.
        /// </summary>
        IEnumerator LoadOnlyClientData()
        {
            // Each call pairs a table type with the file named after the type minus its Tab_
            // prefix, so Tab_AchievementJump reads Client/AchievementJump.txt. The path is
            // relative, and LoadData decides where it is resolved. Keep this name match when
            // adding a table, because nothing here checks that the file fits the type it is loaded
            // into.
            LoadData(DataInstance<Tab_AchievementJump>.Instance, "Client/AchievementJump.txt");
            LoadData(DataInstance<Tab_ActivityDaZhiGouShow>.Instance, "Client/ActivityDaZhiGouShow.txt");
            LoadData(DataInstance<Tab_ActivityPrayShow>.Instance, "Client/ActivityPrayShow.txt");
            LoadData(DataInstance<Tab_ActivityType>.Instance, "Client/ActivityType.txt");
            LoadData(DataInstance<Tab_AllActivity>.Instance, "Client/AllActivity.txt");
            LoadData(DataInstance<Tab_Animation>.Instance, "Client/Animation.txt");
            LoadData(DataInstance<Tab_AnimationCurve>.Instance, "Client/AnimationCurve.txt");
            LoadData(DataInstance<Tab_AreaCode>.Instance, "Client/AreaCode.txt");
            LoadData(DataInstance<Tab_AttributeLess>.Instance, "Client/AttributeLess.txt");
            // Entries follow file-name order, ignoring case, across all batches. Inserting a new
            // table in its sorted place grows that batch to eleven unless entries are moved across
            // a yield.
            LoadData(DataInstance<Tab_BottomRightMenu>.Instance, "Client/BottomRightMenu.txt");

            // First wait. The ten tables above are issued synchronously inside the StartCoroutine
            // call, and WaitForEndOfFrame resumes after that same frame renders, so the second
            // batch also runs in the first frame, just at its end.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_Bullet>.Instance, "Client/Bullet.txt");
            LoadData(DataInstance<Tab_CameraEffect>.Instance, "Client/CameraEffect.txt");
            LoadData(DataInstance<Tab_CharAnim>.Instance, "Client/CharAnim.txt");
            LoadData(DataInstance<Tab_CharAnimEffect>.Instance, "Client/CharAnimEffect.txt");
            LoadData(DataInstance<Tab_CharModel>.Instance, "Client/CharModel.txt");
            LoadData(DataInstance<Tab_CharMount>.Instance, "Client/CharMount.txt");
            LoadData(DataInstance<Tab_CharSoul>.Instance, "Client/CharSoul.txt");
            LoadData(DataInstance<Tab_CharWing>.Instance, "Client/CharWing.txt");
            LoadData(DataInstance<Tab_CharXingHun>.Instance, "Client/CharXingHun.txt");
            LoadData(DataInstance<Tab_ChatExpression>.Instance, "Client/ChatExpression.txt");
            // From this second wait on, each yield pushes the next batch to the end of a later
            // frame. The remaining eleven batches therefore take at least eleven more frames, and
            // the whole load spans at least twelve.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_ChatRobotBase>.Instance, "Client/ChatRobotBase.txt");
            LoadData(DataInstance<Tab_ChatRobotContent>.Instance, "Client/ChatRobotContent.txt");
            LoadData(DataInstance<Tab_ChatWordExpression>.Instance, "Client/ChatWordExpression.txt");
            LoadData(DataInstance<Tab_ClientStoryTable>.Instance, "Client/ClientStoryTable.txt");
            LoadData(DataInstance<Tab_CloseUpShot>.Instance, "Client/CloseUpShot.txt");
            LoadData(DataInstance<Tab_CombatPetScene>.Instance, "Client/CombatPetScene.txt");
            LoadData(DataInstance<Tab_CommonItemDataAboutSex>.Instance, "Client/CommonItemDataAboutSex.txt");
            LoadData(DataInstance<Tab_CommonItemParamTypeList>.Instance, "Client/CommonItemParamTypeList.txt");
            LoadData(DataInstance<Tab_CopySceneLastShot>.Instance, "Client/CopySceneLastShot.txt");
            LoadData(DataInstance<Tab_CSQXuanSNpc>.Instance, "Client/CSQXuanSNpc.txt");
            // Batch boundaries are fixed by where these yields sit, not by how expensive each file
            // is, so a batch of large tables still pays its whole cost within one frame.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_DamageBoardType>.Instance, "Client/DamageBoardType.txt");
            LoadData(DataInstance<Tab_DestinyBloodSkillDes>.Instance, "Client/DestinyBloodSkillDes.txt");
            LoadData(DataInstance<Tab_DestinyObjParams>.Instance, "Client/DestinyObjParams.txt");
            LoadData(DataInstance<Tab_DymaticSceneEffect>.Instance, "Client/DymaticSceneEffect.txt");
            LoadData(DataInstance<Tab_Effect>.Instance, "Client/Effect.txt");
            LoadData(DataInstance<Tab_EffectPoint>.Instance, "Client/EffectPoint.txt");
            LoadData(DataInstance<Tab_EquipCompoundTypeSetting>.Instance, "Client/EquipCompoundTypeSetting.txt");
            LoadData(DataInstance<Tab_EquipStarEffect>.Instance, "Client/EquipStarEffect.txt");
            LoadData(DataInstance<Tab_EquipTips>.Instance, "Client/EquipTips.txt");
            LoadData(DataInstance<Tab_FittingBase>.Instance, "Client/FittingBase.txt");
            // Adding another yield inside a heavy batch splits its cost across one more frame. The
            // callback still runs only after the final batch, so callers see no difference other
            // than timing.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_FlyCutterUI>.Instance, "Client/FlyCutterUI.txt");
            // The path copies the type's spelling exactly, lowercase included, as with fwqlist
            // here and gonggao below.
            LoadData(DataInstance<Tab_fwqlist>.Instance, "Client/fwqlist.txt");
            LoadData(DataInstance<Tab_GetPathBase>.Instance, "Client/GetPathBase.txt");
            LoadData(DataInstance<Tab_GetPathInfo>.Instance, "Client/GetPathInfo.txt");
            LoadData(DataInstance<Tab_gonggao>.Instance, "Client/gonggao.txt");
            LoadData(DataInstance<Tab_GuideBase>.Instance, "Client/GuideBase.txt");
            LoadData(DataInstance<Tab_GuideType>.Instance, "Client/GuideType.txt");
            LoadData(DataInstance<Tab_GuildFormationType>.Instance, "Client/GuildFormationType.txt");
            LoadData(DataInstance<Tab_HairModel>.Instance, "Client/HairModel.txt");
            LoadData(DataInstance<Tab_HuanJingObjParams>.Instance, "Client/HuanJingObjParams.txt");
            // Five waits in, 50 tables have been issued.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_HuanLeXunBao>.Instance, "Client/HuanLeXunBao.txt");
            LoadData(DataInstance<Tab_HunJiangShanghenParam>.Instance, "Client/HunJiangShanghenParam.txt");
            LoadData(DataInstance<Tab_IapGiftUI>.Instance, "Client/IapGiftUI.txt");
            LoadData(DataInstance<Tab_ItemButtonLogic>.Instance, "Client/ItemButtonLogic.txt");
            LoadData(DataInstance<Tab_ItemCompoundTypeSetting>.Instance, "Client/ItemCompoundTypeSetting.txt");
            LoadData(DataInstance<Tab_JiLingTreeBase>.Instance, "Client/JiLingTreeBase.txt");
            LoadData(DataInstance<Tab_JiYiCard>.Instance, "Client/JiYiCard.txt");
            LoadData(DataInstance<Tab_KneadFaceFakeObjMovePos>.Instance, "Client/KneadFaceFakeObjMovePos.txt");
            LoadData(DataInstance<Tab_KneadFaceOfEye>.Instance, "Client/KneadFaceOfEye.txt");
            LoadData(DataInstance<Tab_KneadFaceOfEyeBrow>.Instance, "Client/KneadFaceOfEyeBrow.txt");
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_KneadFaceOfLip>.Instance, "Client/KneadFaceOfLip.txt");
            LoadData(DataInstance<Tab_KneadFaceOfPrefab>.Instance, "Client/KneadFaceOfPrefab.txt");
            LoadData(DataInstance<Tab_KneadFaceOfTatto>.Instance, "Client/KneadFaceOfTatto.txt");
            LoadData(DataInstance<Tab_LingBaoType>.Instance, "Client/LingBaoType.txt");
            LoadData(DataInstance<Tab_LocalNotification>.Instance, "Client/LocalNotification.txt");
            LoadData(DataInstance<Tab_MaiDianStarSoulModel>.Instance, "Client/MaiDianStarSoulModel.txt");
            LoadData(DataInstance<Tab_MergeRankShow>.Instance, "Client/MergeRankShow.txt");
            LoadData(DataInstance<Tab_MissionDictionary>.Instance, "Client/MissionDictionary.txt");
            LoadData(DataInstance<Tab_MissionSceneEffect>.Instance, "Client/MissionSceneEffect.txt");
            LoadData(DataInstance<Tab_MountBindPoint>.Instance, "Client/MountBindPoint.txt");
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_NPCPaoPao>.Instance, "Client/NPCPaoPao.txt");
            LoadData(DataInstance<Tab_NPCSounds>.Instance, "Client/NPCSounds.txt");
            LoadData(DataInstance<Tab_OfflineCompetitionPlayerShowPostion>.Instance, "Client/OfflineCompetitionPlayerShowPostion.txt");
            LoadData(DataInstance<Tab_OperateResultTips>.Instance, "Client/OperateResultTips.txt");
            LoadData(DataInstance<Tab_OptionType>.Instance, "Client/OptionType.txt");
            LoadData(DataInstance<Tab_PhotoEffect>.Instance, "Client/PhotoEffect.txt");
            LoadData(DataInstance<Tab_PhotoTabEffect>.Instance, "Client/PhotoTabEffect.txt");
            LoadData(DataInstance<Tab_PicturePuzzle>.Instance, "Client/PicturePuzzle.txt");
            LoadData(DataInstance<Tab_PlayerHeadInfoCfg>.Instance, "Client/PlayerHeadInfoCfg.txt");
            LoadData(DataInstance<Tab_PlayMethodBroadcast>.Instance, "Client/PlayMethodBroadcast.txt");
            // Eighth wait, with 80 tables issued so far.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_Preload>.Instance, "Client/Preload.txt");
            LoadData(DataInstance<Tab_PropertyIntro>.Instance, "Client/PropertyIntro.txt");
            LoadData(DataInstance<Tab_RankType>.Instance, "Client/RankType.txt");
            LoadData(DataInstance<Tab_RealTimeShadowConfig>.Instance, "Client/RealTimeShadowConfig.txt");
            LoadData(DataInstance<Tab_Robot>.Instance, "Client/Robot.txt");
            LoadData(DataInstance<Tab_RobotAppearance>.Instance, "Client/RobotAppearance.txt");
            LoadData(DataInstance<Tab_RoleName>.Instance, "Client/RoleName.txt");
            LoadData(DataInstance<Tab_SceneCullingParam>.Instance, "Client/SceneCullingParam.txt");
            LoadData(DataInstance<Tab_SceneShaderParam>.Instance, "Client/SceneShaderParam.txt");
            LoadData(DataInstance<Tab_SexDistinction>.Instance, "Client/SexDistinction.txt");
            // Other game code runs in the frames between batches, while tables from earlier
            // batches are loaded and later ones are not yet. Code that reads any of these tables
            // should wait for readFinishDelegate rather than assume a particular table is ready.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_ShakeCamera>.Instance, "Client/ShakeCamera.txt");
            LoadData(DataInstance<Tab_ShenWangYouLeChang>.Instance, "Client/ShenWangYouLeChang.txt");
            LoadData(DataInstance<Tab_ShenWangZhanJiaCSChapter>.Instance, "Client/ShenWangZhanJiaCSChapter.txt");
            LoadData(DataInstance<Tab_ShenYuRankBase>.Instance, "Client/ShenYuRankBase.txt");
            LoadData(DataInstance<Tab_ShieldingSymbol>.Instance, "Client/ShieldingSymbol.txt");
            LoadData(DataInstance<Tab_ShieldString>.Instance, "Client/ShieldString.txt");
            LoadData(DataInstance<Tab_ShopClass>.Instance, "Client/ShopClass.txt");
            LoadData(DataInstance<Tab_SkillCamAnim>.Instance, "Client/SkillCamAnim.txt");
            LoadData(DataInstance<Tab_SkillDemonstration>.Instance, "Client/SkillDemonstration.txt");
            LoadData(DataInstance<Tab_Sounds>.Instance, "Client/Sounds.txt");
            // Tenth wait; 100 tables issued.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_StarSoulPaoPao>.Instance, "Client/StarSoulPaoPao.txt");
            LoadData(DataInstance<Tab_StarWishRewardShow>.Instance, "Client/StarWishRewardShow.txt");
            LoadData(DataInstance<Tab_StoryAnimation>.Instance, "Client/StoryAnimation.txt");
            LoadData(DataInstance<Tab_StoryPlayerEffect>.Instance, "Client/StoryPlayerEffect.txt");
            LoadData(DataInstance<Tab_StrDictionary>.Instance, "Client/StrDictionary.txt");
            LoadData(DataInstance<Tab_StrengthenNeedEquipOrExp>.Instance, "Client/StrengthenNeedEquipOrExp.txt");
            LoadData(DataInstance<Tab_StrengthenNeedResource>.Instance, "Client/StrengthenNeedResource.txt");
            LoadData(DataInstance<Tab_StrengthenRate>.Instance, "Client/StrengthenRate.txt");
            LoadData(DataInstance<Tab_StrLoading>.Instance, "Client/StrLoading.txt");
            LoadData(DataInstance<Tab_SYHFestivalDic>.Instance, "Client/SYHFestivalDic.txt");
            // Eleventh wait. 110 tables have been issued, and the two remaining batches hold ten
            // and nine.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_SYHZaDanPingGuoShow>.Instance, "Client/SYHZaDanPingGuoShow.txt");
            LoadData(DataInstance<Tab_TaoZhuangModel>.Instance, "Client/TaoZhuangModel.txt");
            LoadData(DataInstance<Tab_TeamPostion>.Instance, "Client/TeamPostion.txt");
            LoadData(DataInstance<Tab_TipsEquipList>.Instance, "Client/TipsEquipList.txt");
            LoadData(DataInstance<Tab_TipsPreview>.Instance, "Client/TipsPreview.txt");
            LoadData(DataInstance<Tab_TopRightMenu>.Instance, "Client/TopRightMenu.txt");
            LoadData(DataInstance<Tab_UIInfo>.Instance, "Client/UIInfo.txt");
            LoadData(DataInstance<Tab_UIModel>.Instance, "Client/UIModel.txt");
            LoadData(DataInstance<Tab_UISpecialHide>.Instance, "Client/UISpecialHide.txt");
            LoadData(DataInstance<Tab_UISubPanelPath>.Instance, "Client/UISubPanelPath.txt");
            // Twelfth and last wait. Nothing separates the final nine tables from the completion
            // callback.
            yield return new WaitForEndOfFrame();
            LoadData(DataInstance<Tab_UIText>.Instance, "Client/UIText.txt");
            LoadData(DataInstance<Tab_UpdateTips>.Instance, "Client/UpdateTips.txt");
            LoadData(DataInstance<Tab_WarPetModel>.Instance, "Client/WarPetModel.txt");
            LoadData(DataInstance<Tab_WeaponAnimation>.Instance, "Client/WeaponAnimation.txt");
            LoadData(DataInstance<Tab_WeaponModel>.Instance, "Client/WeaponModel.txt");
            LoadData(DataInstance<Tab_WeekPlan>.Instance, "Client/WeekPlan.txt");
            LoadData(DataInstance<Tab_WingExtraModelPoint>.Instance, "Client/WingExtraModelPoint.txt");
            LoadData(DataInstance<Tab_WorldCupCountry>.Instance, "Client/WorldCupCountry.txt");
            // Last table. An entry added after it joins the final batch and is still issued before
            // the callback.
            LoadData(DataInstance<Tab_YingYanItem>.Instance, "Client/YingYanItem.txt");
            // Invoked right after the last LoadData call returns, in the same frame as the final
            // batch, so any work the delegate starts also begins in that frame. If the field is
            // null at this point, a NullReferenceException ends the coroutine and completion is
            // never signalled.
            readFinishDelegate();
        }
        #endregion
    }
}
