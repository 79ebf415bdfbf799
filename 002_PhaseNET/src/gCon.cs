/*
 * Declares a static class whose static constructor does nothing.
 */
namespace Phase.NET {
  public static class gCon {
    static gCon() {
    }
  }
}
