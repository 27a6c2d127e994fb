using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Elravo.UI.Core.ValueObjects
{
    /// <summary>
    /// ワークフローの設定(データコントラクトで保存する)
    /// </summary>
    [DataContract]
    public class WorkflowSetting
    {
        /// <summary> 保存で扱う型(設定に入る派生型) </summary>
        public static IEnumerable<Type> KnownTypes { get; } = new Type[0];
    }
}
