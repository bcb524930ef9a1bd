/*
 * Carries an integer error code alongside the message for failures from the native library and
 * from encoding. Constructors that receive only an inner exception take the code and message from
 * it, so wrapping a CbfsException again keeps its code and text.
 */
using System;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace CbfsMemDrive
{
internal sealed class CbfsException : Exception {
  private int errorCode = 0;
  public static string FormatMessage(Exception e) {
    if (e is TypeInitializationException)
      return e.Message + "\r\n" + e.InnerException.Message;
    return e.Message;
  }
  /// <summary>
  /// A socket exception keeps its own code, and any other non-Cbfs exception maps to 700.
  /// </summary>
  private static int GetErrorCodeOf(Exception t) {
    if (t is CbfsException) {
      return ((CbfsException) t).GetErrorCode();
    } else if (t is SocketException) {
      return ((SocketException) t).ErrorCode;
    } else {
      return 700;
    }
  }
  private static string GetMessageOf(Exception t) {
    if (t is CbfsException) {
      return ((CbfsException) t).GetMessageText();
    }
    return "System error: " + FormatMessage(t);
  }
  public CbfsException(Exception t, int c, string str) : base(str,t) {
    this.errorCode = c;
  }
  public CbfsException(int c, string str) : this(null, c, str) {
  }
  public CbfsException(Exception t,string str) : this(t, GetErrorCodeOf(t), str) {
  }
  /// <summary>
  /// A foreign exception gets the message "System error: " followed by its own text.
  /// </summary>
  public CbfsException(Exception t) : this(t, GetMessageOf(t)) {
  }
  public int GetErrorCode() {
    return errorCode;
  }
  public string GetMessageText() {
    return this.Message;
  }
}
}
