namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// 管理者パスワード (設定の変更制限) の登録・変更・確認・削除
    /// </summary>
    public interface IRestrictionPasswordService
    {
        /// <summary>新しいパスワードを登録する (登録したら true)</summary>
        bool Set();

        /// <summary>パスワードを変更する (変更したら true)</summary>
        bool Change();

        /// <summary>パスワードを確認する (一致したら true)</summary>
        bool Confirm();

        /// <summary>パスワードを削除する (削除したら true)</summary>
        bool Delete();

        /// <summary>表示中のダイアログを結果付きで閉じる</summary>
        void Dismiss(bool? dialogResult);
    }
}
