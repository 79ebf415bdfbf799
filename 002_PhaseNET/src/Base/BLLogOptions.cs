/*
 * Flags for the BLLog constructor; WriteToFile makes it open the file.
 */
using System;
namespace Phase.NET.Base {
  [Flags]
  public enum BLLogOptions {
    None = 0,
    WriteToFile = 1
  }
}
