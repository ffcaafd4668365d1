namespace ScannerWia
{
    /// <summary>
    /// Holds COM interface IDs (GUIDs).
    /// </summary>
    sealed class ContractGuids
    {
        public const string ServerClass = "A6CBC623-CA42-4D54-BCD2-78ED3680BCDC";
        /// <summary>
        /// IScannerWia's COM IID; changing it breaks clients built against the old one.
        /// </summary>
        public const string ServerInterface = "31913710-DF87-4374-A58A-8E3D04B50CEA";
    }
}
