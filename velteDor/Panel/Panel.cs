using System.Windows.Forms;

namespace velteDor.Panel
{
    /// <summary>
    /// 画面遷移の操作種別
    /// </summary>
    public enum WzdOpe
    {
        /// <summary>
        /// 次
        /// </summary>
        WzdNext,
        /// <summary>
        /// 前
        /// </summary>
        WzdPrev,
        /// <summary>
        /// 中断
        /// </summary>
        WzdAbort
    }

    /// <summary>
    /// パネルの完了状態
    /// </summary>
    public enum CompleteStatus
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// ウィザード中断（infoログのみ出力）
        /// </summary>
        AbortInfo,
        /// <summary>
        /// ウィザード中断（warnログ以上を出力）
        /// </summary>
        AbortWarn,
        /// <summary>
        /// インスタンスの状態が不正
        /// </summary>
        UnKnown
    }

    /// <summary>
    /// 監視セットアップウィザードの画面インターフェース
    /// </summary>
    public interface IWizardMonSetup
    {
        /// <summary>
        /// 画面更新
        /// </summary>
        /// <param name="wzdOpe">画面の操作種別</param>
        void UpdatePanel(WzdOpe wzdOpe);
        /// <summary>
        /// 実行ボタン押下時処理
        /// </summary>
        /// <param name="wzdOpe">画面の操作種別</param>
        bool buttonExecute_Click(WzdOpe wzdOpe);
        /// <summary>
        /// キャンセルボタン押下時処理
        /// </summary>
        bool buttonCancel_Click();
        /// <summary>
        /// フォームのクローズボタン押下時処理
        /// </summary>
        bool buttonSysClose_Click();
        /// <summary>
        /// 終了ボタン押下時処理
        /// </summary>
        bool buttonCompleted_Click();
    }
}
