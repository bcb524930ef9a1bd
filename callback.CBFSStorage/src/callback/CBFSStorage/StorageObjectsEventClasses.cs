using System;

namespace callback.CBFSStorage
{
// This class is used to hold the event args for the CbmemdriveProgress event.
public class CbmemdriveProgressEventArgs : EventArgs
{
  internal string Charset = null;

  internal int _Operation = 0;
   public int Operation { get { return _Operation; } }

  internal int _Progress = 0;
   public int Progress { get { return _Progress; } }

  internal int _Total = 0;
   public int Total { get { return _Total; } }

  internal bool _CanStop = false;
   public bool CanStop { get { return _CanStop; } }

  /// <summary>
  /// Stop is the only writable field; the handler sets it to ask for the operation to halt, which
  /// CanStop reports as possible or not.
  /// </summary>
  internal bool _Stop = false;
   public bool Stop { get { return _Stop; }  set { _Stop = value; } }
   
}

// This class is used to hold the event args for the CbmemdriveError event.
public class CbmemdriveErrorEventArgs : EventArgs
{
  internal string Charset = null;

  internal int _ErrorCode = 0;
   public int ErrorCode { get { return _ErrorCode; } }

  internal string _Description = null;
   public string Description { get { return _Description; } }
   
}

// This class is used to hold the event args for the CbmemdriveFilePasswordNeeded event.
public class CbmemdriveFilePasswordNeededEventArgs : EventArgs
{
  internal string Charset = null;

  internal string _FileName = null;
   public string FileName { get { return _FileName; } }

  /// <summary>
  /// The handler supplies the password here; ResultCode lets it report an outcome back to the
  /// caller.
  /// </summary>
  internal string _Password = null;
   public string Password { get { return _Password; }  set { _Password = value; } }

  internal int _ResultCode = 0;
   public int ResultCode { get { return _ResultCode; }  set { _ResultCode = value; } }
   
}

// This class is used to hold the event args for the CbmemdriveEjected event.
public class CbmemdriveEjectedEventArgs : EventArgs
{
  internal string Charset = null;

  /// <summary>
  /// Writable so the handler can return a result code for the eject notification.
  /// </summary>
  internal int _ResultCode = 0;
   public int ResultCode { get { return _ResultCode; }  set { _ResultCode = value; } }
   
}

}
