/*
 * Three-level logging interface through which the EMV download code reports its outcomes.
 */
namespace BrareTro
{
    public interface IEmvLogger
    {
        void Info(string str);
        void Warning(string str);
        void Error(string str);
    }
}
