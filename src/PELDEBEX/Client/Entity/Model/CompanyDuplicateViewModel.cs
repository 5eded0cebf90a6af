using System;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity.Model;

/// <summary>
/// 公司重复列表视图模型
/// </summary>
[Serializable]
public class CompanyDuplicateViewModel : DuplicateViewModel<CompanyItem>
{
    /// <summary>
    /// 公司名称
    /// </summary>
    public string CompanyName { get; set; }
}
