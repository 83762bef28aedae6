// The host assemblies that TransactionLeftPaneViewModel names in its usings; nothing from them is used.
namespace CDIMethod { }
namespace QBListData { }
namespace DataCommunicationBridge.SAVEFUNC { }
namespace Team.CDI.QBOModel { }
namespace QBPreferences { }
namespace common { }
namespace CDITrackQBTxns { }
