/*
 * Thrown by Baselib time calls made before Time_InitStandard has run.
 */
using System;
namespace Phase.NET.Base {
  public class BLNotInitializedException : Exception {
    public BLNotInitializedException(string _message) : base(_message) { }
  }
}
