/*
 * Signals a failed operation, with a fixed message and no details.
 */
using System;
namespace Phase.NET.Base {
  public class BLOperationFailedException : Exception {
    public BLOperationFailedException() : base("Operation failed") { }
  }
}
