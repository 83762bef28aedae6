using TaskQueue;


public static class PTQGlobals
{
  /// <summary>
  /// Shared task queue objects. Both are null until they are assigned elsewhere.
  /// </summary>
  public static PTQManager ptqManager = null;
  public static AddTask addTask = null;
}; // PTQ Globals
