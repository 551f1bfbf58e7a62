using Logic.Sevens;

namespace Logic.IosStore
{
    public class AppShopInit : SevensUnityLogicAdvanced
    {
    }

    public class AppShopReady : SevensUnityLogicAdvanced
    {
    }

    public class AppShopGlobalBuy : SevensUnityLogicAdvanced
    {
    }

    public class AppShopLocalBuy : SevensUnityLogicAdvanced
    {
    }

    public class AppShopSendReceipt : SevensUnityLogicAdvanced
    {
    }

    public class AppShopTransactionsRestore : SevensUnityLogicAdvanced
    {
    }

    public class AppShopRestoreLocalBuy : SevensUnityLogicAdvanced
    {
    }

    public class AppShopMessage : SevensUnityLogicAdvanced
    {
    }

    public class AppShopFastBuy : SevensUnityLogicAdvanced
    {
    }
}
