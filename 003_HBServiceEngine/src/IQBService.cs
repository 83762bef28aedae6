namespace HBServiceEngine
{
    /// <summary>A HomeBase service: reports its tiles to the engine and runs a tile's action.</summary>
    public interface IQBService
    {
        void Init(WorkCompletedCallBack callback);

        SERVICE_STATUS Execute(string subTypeId);

        void UpdateServiceData();

        /// <summary>
        /// The purchase view of a tile (a UserControl), shown in the BillingDetails window. Typed object so
        /// that the engine's types load where WPF is absent (Mono), as services without windows run there.
        /// </summary>
        object GetBuyUserControl(string subTypeId);
    }

    /// <summary>Each plug-in assembly holds one creator; the engine makes the service through it.</summary>
    public interface IQBServiceCreator
    {
        IQBService CreateService();
    }

    /// <summary>Lists the plug-in assemblies of the HomeBase folder.</summary>
    public interface IQBServiceFinder
    {
        System.Collections.Generic.List<string> GetServiceDllNames();

        string GetServiceAssemblyPath(string serviceName);
    }

    /// <summary>
    /// Answers the web page of an app card: the page asks for the company's data, then hands over
    /// what the user chose so the service can go on to payment.
    /// </summary>
    public interface IAppCardHandler
    {
        string AppCardGetQBData(string itemRefNum);

        bool AppCardProceed(string AppIdSubType, string itemRefNum, string pipeSeparatedData);
    }
}
