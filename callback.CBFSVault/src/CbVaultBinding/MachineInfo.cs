using System;

namespace CbVaultBinding
{
  internal static class MachineInfo {
    /// <summary>
    /// The node id that licence messages and Config("NodeID") report: this machine's name.
    /// </summary>
    public static string GetNodeId() {
      return Environment.MachineName;
    }
  }
}
