/*
 * Declares an empty public class with no fields or methods.
 */
namespace Phase.NET.Base {
  public class _template {
    
  }
}
