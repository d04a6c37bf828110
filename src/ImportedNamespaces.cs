//命名空间: 有脚本 using 但其中无任何引用 (Dailyrewardicon, sevenDayLoginActivity, FeedPanel, StonePanel)
namespace DataTable
{
}
namespace Gserver
{
}
namespace AssemblyCSharp
{
}
