/*
 * Bit flags naming the thread kinds an engine can run on.
 */
using System;

namespace Intuit.FenriVex.RecommendationsLib.Interfaces
{
    [Flags]
    public enum EngineThreadSupport
    {
        ForeGround 	= 2,
        BackGround	= 4
    }
}
