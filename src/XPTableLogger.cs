namespace XPTable {
public class XPTableLogger {
  public static void log(string message) {
    _log(message, false);
  }
  private static void _log(string message, bool detail) {
    System.DateTime now = System.DateTime.Now;
    try {
      // Appends to logs under LogPath, one file per day, named xptable or xptable_detail plus the
      // date, in code page 1251; any write failure is silently ignored.
      System.IO.File.AppendAllText(System.IO.Path.Combine(LogPath, "logs\\") + "xptable" + (detail ? "_detail" : "") + now.ToString("-yyyy-MM-dd") + ".log", now.ToString("G") + ": " + message + "\r\n", System.Text.Encoding.GetEncoding(1251));
    } catch {
    }
  }
  /// <summary>
  /// Read on every write, so reassigning it redirects later messages.
  /// </summary>
  public static string LogPath = System.AppDomain.CurrentDomain.BaseDirectory;
}
}
