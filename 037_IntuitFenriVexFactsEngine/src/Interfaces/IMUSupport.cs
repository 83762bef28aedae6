namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Facts and the engine's last run time kept in the company database, shared by every user
    /// of the company file.
    /// </summary>
    public interface IMUSupport
    {
        List<AbmcCFFacts> GetPersistedFacts();

        void PersistFacts(List<AbmcCFFacts> facts);

        DateTime GetFactEngineRunDBTimeStamp();

        void SetFactEngineRunDBTimeStamp(DateTime timeStamp);
    }
}
