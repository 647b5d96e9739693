/*
 * Turns network and download exceptions into a localized error message with a hex error code and
 * shows it in a dialog. Request is the entry point: unless Disabled is set, it asks GetMessage for
 * the text and passes it to OpenMessageWindow with the caller's callbacks. GetMessage adds up the
 * code from three fields: the CALLER_ID value in the top byte, an EXCEPTION_ID value in the next
 * byte and a type-specific detail in the low 16 bits. OpenMessageWindow picks the dialog style: an
 * app-download prompt for version mismatches, a plain OK dialog for WEBACCESS_NORMAL, and the
 * error dialog manager for all other cases.
 */
using System;
using System.Net;
using System.Net.Sockets;

public class NetworkExceptionDialog
{
  /// <summary>
  /// Caller values use only bits 24 to 31, so an EXCEPTION_ID and a detail value can be added to
  /// them without overlap; the sum is printed as eight hex digits.
  /// </summary>
  public enum CALLER_ID : int
  {
    WEBACCESS_NORMAL = 0x10000000,
    WEBACCESS_RETRY = 0x11000000,
    WEBACCESS_MAINTENANCE = 0x17000000,
    WEBACCESS_FATAL = 0x18000000,
    WEBACCESS_DATAUPDATE = 0x19000000,

    WEBERRHANDLER_BASEDATA = 0x20000000,
    WEBERRHANDLER_BTLFIN = 0x21000000,
    WEBERRHANDLER_DLURL = 0x22000000,
    WEBERRHANDLER_DLURL_FATAL = 0x23000000,

    TITLE_FATAL = 0x28000000,

    DLMAIN_TEXT = 0x41000000,
    DLMAIN_CONTENTS = 0x42000000,

    ABMGR_DL = 0x50000000,
    TEXASSETBANK_DL = 0x51000000,
    ASSETMGR_DL = 0x52000000,
    RSAUTODOWNLOAD_DL = 0x53000000,
    OPTION_BUNDLE_DL = 0x54000000,

    DEBUGDLSIZE_DL = 0x7F000000,

  };



  //==============================================================================
  /* エラーID */
  //==============================================================================
  public enum EXCEPTION_ID
  {
    /// <summary>
    /// Exception kinds use bits 16 to 23 of the code; a null or unrecognized exception leaves this
    /// byte at zero, matching UNKNOWN.
    /// </summary>
    UNKNOWN                   = 0,
    SOCKET                    = 0x110000,
    WEB                       = 0x120000,
    TIMEOUT                   = 0x130000,
    UNIWEB_HTTP               = 0x140000,
    URIFORMAT                 = 0x210000,
    STATUS_CODE               = 0x810000,
    VERSION_MISMATCH          = 0x820000,
    ABDOWNLOAD                = 0x830000,
    SERVERWEBRESPONSE         = 0xA10000,
    JSONFORMAT                = 0xA20000,
  }

  /// <summary>
  /// When true, Request returns at once: no dialog appears and no callback runs, endDelegate
  /// included, so a caller waiting on endDelegate will not continue.
  /// </summary>
  private static bool m_Disabled = false;
  public static bool Disabled
  {
    get{ return m_Disabled; }
    set{ m_Disabled = value; }
  }

  public static void Request(CALLER_ID id, Exception exception, Action endDelegate, string okText = null)
  {
    Request(id, exception, endDelegate, null, null, okText);
  }

  public static void Request(CALLER_ID id, Exception exception, Action endDelegate, Action closeDelegate, Action okDelegate, string okText = null)
  {
    if (Disabled) return;

    for (Exception e = exception; e != null; e = e.InnerException)
    {
    }

    string message = GetMessage(id, exception);
    // Only WEBACCESS_NORMAL gets the simple OK dialog; every other caller id goes through the
    // error dialog manager.
    bool is_normal = (id == CALLER_ID.WEBACCESS_NORMAL);
    OpenMessageWindow(exception, message, endDelegate, closeDelegate, okDelegate, okText, is_normal);
  }

  /// <summary>
  /// The exception is tested against known types in a fixed order, and the first match decides the
  /// text and the code, so reordering the checks changes the result for an exception that matches
  /// more than one type. A null exception, or a chain with no known type, gives the default text
  /// with only the caller code; for example, WEBACCESS_RETRY shows 11000000.
  /// </summary>
  public static string GetMessage(CALLER_ID id, Exception exception)
  {
    int code = (int)id;
    if (exception != null)
    {
      // Server-supplied messages are shown as they are, with no code appended.
      ServerWebResponseException sw = exception as ServerWebResponseException;
      if (sw != null)
      {
        return sw.Message;
      }
      WebException we = exception as WebException;
      if (we != null)
      {
        code += (int)EXCEPTION_ID.WEB;
        code += (int)we.Status;

        switch (we.Status)
        {
        case WebExceptionStatus.Timeout: return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), code);
        case WebExceptionStatus.ProtocolError:
          // For HTTP protocol errors, the status code is printed separately in decimal after a
          // colon instead of being added into the hex code.
          int st_code = (int)((HttpWebResponse)(we.Response)).StatusCode;
          return System.String.Format("{0}\n({1:X8}:{2:D3})", Localization.Get("ERROR_NETWORK_DEFAULT"), code, st_code);
        default: return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
        }
      }
      SocketException se = exception as SocketException;
      if (se != null)
      {
        code += (int)EXCEPTION_ID.SOCKET;
        // Only the low 16 bits of the socket error are kept. For example, WEBACCESS_NORMAL with
        // error 10060 (0x274C) gives 0x10000000 + 0x110000 + 0x274C = 1011274C, shown under the
        // timeout text.
        code += (se.ErrorCode & 0xFFFF);
        switch (se.ErrorCode)
        {
        case 10051 /* WSAENETUNREACH */: return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_NOT_CONNECTED"), code);
        case 10060 /* WSAETIMEDOUT */: return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), code);
        default: return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
        }
      }
      HTTP.HTTPException he = exception as HTTP.HTTPException;
      if (he != null)
      {
        code += (int)EXCEPTION_ID.UNIWEB_HTTP;
        return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }
      TimeoutException te = exception as TimeoutException;
      if (te != null)
      {
        code += (int)EXCEPTION_ID.TIMEOUT;
        return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_TIMEOUT"), code);
      }
      UriFormatException ue = exception as UriFormatException;
      if (ue != null)
      {
        code += (int)EXCEPTION_ID.URIFORMAT;
        return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }
      StatusCodeException sc = exception as StatusCodeException;
      if (sc != null)
      {
        code += (int)EXCEPTION_ID.STATUS_CODE;
        // The status code is printed as three decimal digits and parsed back as hex, so the
        // decimal digits show directly in the hex output: status 404 adds 0x404, and with
        // WEBACCESS_RETRY the code becomes 11810404.
        code += System.Convert.ToInt32(String.Format("{0:D3}", (int)sc.statusCode), 16);
        return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }
      AssetBundleData.VersionMismatchException vme = exception as AssetBundleData.VersionMismatchException;
      if (vme != null)
      {
        code += (int)EXCEPTION_ID.VERSION_MISMATCH;
        return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_VERSION_MISMATCH_GOOGLEPLAY"), code);
      }
      AssetBundleDownloadException ae = exception as AssetBundleDownloadException;
      if (ae != null)
      {
        code += (int)EXCEPTION_ID.ABDOWNLOAD;
        // errorCode is added before the switch, so the FILEIO, retry and default texts all carry
        // the same code.
        code += (int)ae.errorCode;
        switch (ae.errorCode)
        {
          case AssetBundleDownloadException.ERRORCODE.FILEIO: return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_ASSETBUNDLE_FILEIO_ERROR"), code);
        }
        if (ae.retry)
          return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_RETRY"), code);

        return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
      }
      JSONFormatException je = exception as JSONFormatException;
      if (je != null)
      {
        code += (int)EXCEPTION_ID.JSONFORMAT;
        code += je.ErrorCode;
        return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_PROTOCOL"), code);
      }
      // Unrecognized wrappers are unwrapped recursively with the original caller id, so the code
      // is rebuilt from the innermost recognized exception.
      if (exception.InnerException != null)
      {
        return GetMessage(id, exception.InnerException);
      }
    }
    return System.String.Format("{0}\n({1:X8})", Localization.Get("ERROR_NETWORK_DEFAULT"), code);
  }

  /* デバッグ用のメッセージ（使いたい場合は気軽に使ってください）*/
  private static string GetDebugMessage(CALLER_ID id, Exception exception)
  {
    if (exception != null)
    {
      return "(" + id + ")" + exception.GetType().FullName + ":\n" + exception.Message;
    }
    return "(" + id + ")(no exception)";
  }

  private static void OpenMessageWindow(Exception exception, string message, Action endDelegate, Action closeDelegate, Action okDelegate, string okText, bool is_normal)
  {
    AssetBundleData.VersionMismatchException vme = exception as AssetBundleData.VersionMismatchException;
    if (vme != null)
    {
      // downloadProc is declared before it is assigned so the lambda can refer to itself. After
      // opening the download page it reopens the same dialog with itself as the handler, so the
      // prompt comes back each time, and the caller's delegates and okText never take effect.
      Action downloadProc = null;
      downloadProc = () =>
      {
        ExternalBrowser.LaunchAppDownloadPage();
        OpenMessageWindow(exception, message, downloadProc, null, null, okText, false);
      };
      ErrorDialogManager.RequestSimple(message, null, null, downloadProc, Localization.Get("ERROR_BUTTON_DOWNLOAD"));
      return;
    }

    if (!is_normal)
    {
      ErrorDialogManager.RequestSimple(message, null, endDelegate, okDelegate, okText);
    }
    else
    {
      // Both button labels use the OK text; whatever reply comes back, endDelegate runs if set,
      // while closeDelegate and okDelegate are not used on this path.
      UIDialogData dialog_data = new UIDialogData(null, message, DialogBase.Type.NoCancel, Localization.Get("DIALOG_BUTTON_OK"), Localization.Get("DIALOG_BUTTON_OK"));
      DialogMessage.Open(dialog_data,
                         null,
                         (WindowResponse.Reply rep) => {
                           if (endDelegate != null) endDelegate();
                         }, false, UIAnchor.Side.Center, PANEL_TYPE.UI_DIALOG, true);
    }
  }
}
