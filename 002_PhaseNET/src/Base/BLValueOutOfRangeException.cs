/*
 * Carries a caller-supplied message about a value outside its range.
 */
using System;
namespace Phase.NET.Base {
  public class BLValueOutOfRangeException : Exception {
    public BLValueOutOfRangeException(string _message) : base(_message) { }
  }
}
