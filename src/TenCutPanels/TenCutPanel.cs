/*
 * Handles the buttons of a trial window. Each of three promote buttons shows a yes/no box built
 * from a buff table entry, two tuning constants and GetDayRank, and on Yes sends a request with
 * index 0, 1 or 2. Challenge sends its request directly, while refresh first opens a reward prompt
 * priced from the charge table. Record playback loads a battle record as a task, polls it in a
 * coroutine and then opens the fight temple view. The text localizer is fetched once in the
 * constructor, and a new TrialPanel data context is created on every display.
 */
using TaskRuntime;
using System.Collections.Generic;
using App;
using App.Localization;
using FightTemple;
using Game.Client;
using Game.MessageBox;
using Gameplay2;
using Trial;
using TrialRecords;
using Ui;
using Gui;
using Controls;
using SpendingTips;

namespace TenCutPanels
{
	#region TabTenCut
 
[App.Attributes.Name("TabTenCut")]
internal class TenCutPanel : BaseWindow
{
    private const int TenCutItemId = 20032;
    private const int TenDefenceItemId = 20033;
    private const int TenLifeItemId = 20034;

    TrialPanel TenCutContext;
    TextLocalizer TenCutTextTable;

    public override void OnDisplay()
    {
        base.OnDisplay();

        // A new TrialPanel replaces the data context on each display, and TenCutContext keeps a
        // typed reference to the same object.
        this.DataContext = new TrialPanel(this);
        TenCutContext = DataContext as TrialPanel;

        backCollider.enabled = false;
    }

    void PromoteAttack(StateButton btn)
    {
        PlayerState item = GameGlobals.GetInstance().GetDataManager().GetBuffTable().GetItem(TenCutItemId).Value;
        // The array alternates keys and values. For Count, tuning values 0.1 and 0.05 with 2
        // spells give 0.15 × 2 × 100 + 0.5 = 30.5, which is cast to 30 and becomes "30%". Adding
        // 0.5 before the cast rounds non-negative results to the nearest integer.
        var tips = TenCutTextTable.LocalizeFormat("shilianzhan-querenkuang", new object[] { "Num", GetDayRank(), "Name", item.Name,
            "Count", string.Concat((int)((Config.GameConstants2.TuningTable22[0] * 1f + Config.GameConstants2.TuningTable22[1]) * item.GetSpells().ToInt() * 100f + 0.5), "%") });
        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(tips, MessageBox2.ButtonType.YesNo, OnPromoteAttack, null, null);
    }

    void PromoteDefense(StateButton btn)
    {
        PlayerState item = GameGlobals.GetInstance().GetDataManager().GetBuffTable().GetItem(TenDefenceItemId).Value;
        // This uses the same formula as PromoteAttack, but with TuningTable24 and the item's
        // debuffs.
        var tips = TenCutTextTable.LocalizeFormat("shilianzhan-querenkuang", new object[] { "Num", GetDayRank(), "Name", item.Name,
            "Count", string.Concat((int)((Config.GameConstants2.TuningTable24[0] * 1f + Config.GameConstants2.TuningTable24[1]) * item.GetDebuffs().ToInt() * 100f + 0.5), "%") });
        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(tips, MessageBox2.ButtonType.YesNo, OnPromoteDefense, null, null);
    }

    void PromoteLife(StateButton btn)
    {
        PlayerState item = GameGlobals.GetInstance().GetDataManager().GetBuffTable().GetItem(TenLifeItemId).Value;
        // This uses the same formula again, with TuningTable02 and the item's trades.
        var tips = TenCutTextTable.LocalizeFormat("shilianzhan-querenkuang", new object[] { "Num", GetDayRank(), "Name", item.Name,
            "Count", string.Concat((int)((Config.GameConstants2.TuningTable02[0] * 1f + Config.GameConstants2.TuningTable02[1]) * item.GetTrades().ToInt() * 100f + 0.5), "%") });
        GameGlobals.GetInstance().GetGuiManager().OpenMessageBox(tips, MessageBox2.ButtonType.YesNo, OnPromoteLife, null, null);
    }

    void TenCutChallenge(StateButton btn)
    {
        // The challenge goes straight out with fixed arguments and no confirmation.
        RequestSender.GetInstance().SendPairRequestL(6009, -1);
    }

    void TenCutRefresh(StateButton btn)
    {
        GuiManager guiManager = GameGlobals.GetInstance().GetGuiManager();
        int refreshType = ActivityConfig.TenCutRefreshType;
        // The cost is the rmb field of the TEN_EVEN_CUT_COST charge entry. It is shown in the
        // prompt that receives OnTenCutRefresh as its callback.
        int cost = GameGlobals.GetInstance().GetDataManager().GetChargeTable()
            .GetCharge(GameDefinitions.GameConstants2.ChargeType.TEN_EVEN_CUT_COST).rmb;
        guiManager.OpenRewardMessageOnce(refreshType, cost, OnTenCutRefresh);
    }

    /// <summary>
    /// These static callbacks send 0, 1 and 2 for attack, defence and life, matching the three
    /// promote buttons.
    /// </summary>
    private static void OnPromoteAttack()
    {
        RequestSender.GetInstance().SendIdRequestAC(0);
    }

    private static void OnPromoteDefense()
    {
        RequestSender.GetInstance().SendIdRequestAC(1);
    }

    private static void OnPromoteLife()
    {
        RequestSender.GetInstance().SendIdRequestAC(2);
    }

    private static void OnTenCutRefresh()
    {
        RequestSender.GetInstance().SendNoArgRequestU();
    }

    void RecordVideo(StateButton btn)
    {
        var item = btn.DataContext as RecordItem;
        TaskHandle task = GameGlobals.GetInstance().GetLocalLogic().LoadBattleRecord(item.RecordName);
        // RefreshOpenedPanel runs immediately, before the record finishes loading. So any open
        // fight temple popup is released before RecodeVideo opens a new one.
        GameGlobals.GetInstance().TaskManager.StartCoroutine(RecodeVideo(task), 0U);

        RefreshOpenedPanel();
    }

    //回放战报
    private System.Collections.IEnumerator RecodeVideo(TaskHandle task)
    {
        while (!task.IsDone())
        {
            // Yielding null re-checks the task once per coroutine step.
            yield return null;
        }

        GameGlobals.GetInstance().GetGuiManager().OpenFightTemple(typeof(TenCutPanel));
    }

    public void RefreshOpenedPanel()
    {
        var city = GameGlobals.GetInstance().GetGuiManager().GetPopup<FightTempleView>();
        if (city != null)
        {
            city.Release();
        }
    }

    private int GetDayRank()
    {
        GameGlobals.GetInstance().GetDataManager().GetChargeTable();
        List<int> points = GameGlobals.GetInstance().GetLocalPlayerState().Vip.TalismanIds;
        int max = 0;
        // The loop adds up the ids rather than taking a maximum. For example, ids {1, 1} sum to 2
        // and return 60000, and any sum other than 0, 1 or 2 returns 20000.
        foreach (var id in points)
        {
            max += id;
        }

        switch (max)
        {
            case 0:
                return 20000;
            case 1:
                return 40000;
            case 2:
                return 60000;
            default:
                return 20000;
        }
    }

    public TenCutPanel()
    {
        TenCutTextTable = GameGlobals.GetInstance().GetDataManager().GetTextLocalizer();
    }
}
#endregion

}
