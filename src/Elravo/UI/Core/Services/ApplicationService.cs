using System;
using System.Collections.Generic;
using System.Linq;

namespace Elravo.UI.Core.Services
{
    /// <summary>
    /// アプリケーション全体の状態
    /// </summary>
    public class ApplicationService
    {
        public static ApplicationService Instance { get; } = new ApplicationService();

        /// <summary>終了を拒否できる関数 (false を返すと終了しない)</summary>
        private readonly List<Func<bool>> canCloseFunctionList = new List<Func<bool>>();

        private ApplicationService()
        {
        }

        /// <summary>機能カスタマイズ設定</summary>
        public FeatureCustomizeSetting FeatureCustomizeSetting { get; set; } = new FeatureCustomizeSetting();

        /// <summary>終了を拒否する関数を追加する</summary>
        public void AddCanCloseFunctionListWithThreadSafe(Func<bool> func)
        {
            lock (canCloseFunctionList)
            {
                canCloseFunctionList.Add(func);
            }
        }

        /// <summary>終了を拒否する関数を取り除く</summary>
        public void RemoveCanCloseFunctionListWithThreadSafe(Func<bool> func)
        {
            lock (canCloseFunctionList)
            {
                canCloseFunctionList.Remove(func);
            }
        }

        /// <summary>
        /// 終了してよいか: 登録順に関数を呼び、最初に false を返したところで終了を拒否する
        /// </summary>
        public bool CanClose()
        {
            Func<bool>[] functions;
            lock (canCloseFunctionList)
            {
                functions = canCloseFunctionList.ToArray();
            }
            return functions.All(func => func());
        }
    }
}
