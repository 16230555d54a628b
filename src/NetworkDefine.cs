/// <summary>
/// Constants for the takeover feature: integer result codes, string keys naming fields in server
/// data, and HTTP status codes. The HTTP codes are strings, so they are compared against string
/// values, not integers.
/// </summary>
public static class NetworkDefine {
  // 「引き継ぎ」機能のエラーコード
  /** 正常に完了する. */
  public const int TAKEOVER_OK = 0;

  /** 不正なデータエラー. (RecieveTakeoverData / StartTakeover / FinishTakeover / Cancel) */
  public const int TAKEOVER_ERROR_DATA_NONE = 1;

  /** アップロードキャンセル済みエラー. (RecieveTakeoverData / StartTakeover / FinishTakeover / Cancel) */
  public const int TAKEOVER_ERROR_ALREADY_CANCELED = 2;

  /** 指定のパスワードによるアップロードが既に完了済であることを示すエラー. (UploadTakeoverData / StartTakeover) */
  public const int TAKEOVER_ACCEPTED_ALREADY_DONE = 4;

  /** Session Key が正しくない場合. (StartTakeover / FinishTakeover / Cancel) */
  public const int TAKEOVER_ERROR_INVALID_SESSION_KEY = 6;

  /** 送信時既にパスが受理済みであるエラー. */
  public const int TAKEOVER_ERROR_UPLOAD_ALREADY_PASS_RECIEVED = 511;

  /** アップロード中止エラー. */
  public const int TAKEOVER_ERROR_UPLOAD_ALREADY_STARTED = 512;

  /** アップロード完了しているエラー. */
  public const int TAKEOVER_ERROR_UPLOAD_ALREADY_FINISHED = 513;

  /** ユーザデータ受取中エラー. */
  public const int TAKEOVER_ERROR_RECIEVED_ALREADY_STARTED = 522;

  /** ユーザデータ受取済みエラー. */
  public const int TAKEOVER_ERROR_RECIEVED_ALREADY_FINISHED = 523;

  /** ユーザデータを受取中ではないのに、進行中処理呼び出しエラー. */
  public const int TAKEOVER_ERROR_START_INCOMPLETE_RECEIVED_REQUEST = 330;

  /** 開始時、ユーザデータ受取済みエラー. */
  public const int TAKEOVER_ERROR_START_ALREADY_FINISHED = 533;

  /** 終了時、引き継ぎ状態が「受取開始」でないエラー. */
  public const int TAKEOVER_ERROR_FINISH_INCOMPLETE_RECEIVED_REQUEST = 340;

  /** 受取が終了されていないのに、受取終了処理を実行したエラー. */
  public const int TAKEOVER_ERROR_FINISH_HOVE_NOT_YET_STARTED = 341;

  /** ユーザデータ受取中エラー. */
  public const int TAKEOVER_ERROR_CANCEL_ALREADY_STARTED = 552;

  /** ユーザデータ受取済みエラー. */
  public const int TAKEOVER_ERROR_CANCEL_ALREADY_FINISHED = 553;

  /// <summary>
  /// The field key is "status_code". The TAKEOVER_ codes above are sparse (4, 6, 330, 511 and so
  /// on), so compare against exact constants, not ranges.
  /// </summary>
  public const string STATUS_CODE_KEY = "status_code";

  /// <summary>
  /// The key text is "pass" even though the constant is named TRANSFER_ID_KEY, and lookups use the
  /// string, not the name.
  /// </summary>
  public const string TRANSFER_ID_KEY = "pass";

  public const string SESSION_KEY = "session_key";

  /// <summary>
  /// QSTATUS_KEY, NULL_KEY, STATUS_KEY and MD5_KEY are upper-case strings, unlike the lower-case
  /// keys above. Keep their spelling and case exactly as they are.
  /// </summary>
  public const string QSTATUS_KEY = "QSTATUS";

  public const string NULL_KEY = "NULL";

  public const string STATUS_KEY = "STATUS";

  public const string MD5_KEY = "MD5";

  /// <summary>
  /// Negative, so it cannot equal any TAKEOVER_ code above, all of which are 0 or greater.
  /// </summary>
  public const int CANCEL_STATUS_CODE = -1;

  // HTTPレスポンスのステータスコード.
  /** 成功. */
  public const string HTTP_RESPONSE_OK = "200";
  /** アカウント情報が有効ではない（パスワード間違い、タイムアウト、その他エラー）. */
  public const string HTTP_RESPONSE_ACCEPTED = "202";
  /** エラー：リクエストが不正。おそらく不正なパスワードかID. */
  public const string HTTP_BAD_REQUEST = "400";
  /** エラー：ユーザデータなし.*/
  public const string HTTP_UNAUTHORIZED = "401";
  /** エラー：サーバエラー. */
  public const string HTTP_INTERNAL_SERVER_ERROR = "500";
}
