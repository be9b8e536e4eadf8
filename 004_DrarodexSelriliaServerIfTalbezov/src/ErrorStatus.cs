/*
 * Result codes carried by BaseResult, grouped into negative bands: -1 to -11 system, -101 to -104
 * account, -201 to -208 operation, -301 to -308 view, and -701 to -702 upload. NoError sits at 0,
 * NotDefine at -999 and NoSupportOperation at -9001. Each EnumMember value equals its member name,
 * so the string BaseResult stores with ToString reads back through Enum.Parse. ProcessException
 * falls back to Error (-1) when built without a status.
 */
using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0
{
	/// <summary>
	/// Both names and numbers reach clients. BaseResult sends the member name, and Enum.Parse also
	/// maps a numeric string such as "-203" to UploadFileSizeOver. Renaming a member or renumbering
	/// it therefore changes how existing status strings are read back. Within each band the numbers
	/// are consecutive, as the operation codes run from -201 to -208.
	/// </summary>
	public enum ErrorStatus
	{
		/// <summary>
		/// ステータス:該当無し
		/// </summary>
		[EnumMember(
			Value = "NotDefine"
		)]
		NotDefine = -999,

		/// <summary>
		/// ステータス:エラー無し
		/// </summary>
		[EnumMember(
			Value = "NoError"
		)]
		NoError = 0,

        #region System / 全体

        /// <summary>
        /// システム:エラー
        /// </summary>
        [EnumMember(
			Value = "Error"
		)]
		Error = -1,

        /// <summary>
        /// システム:タイムアウト
        /// </summary>
        [EnumMember(
			Value = "TimeOut"
		)]
		TimeOut = -2,

        /// <summary>
        /// システム:接続エラー
        /// </summary>
        [EnumMember(
			Value = "ConnectionError"
		)]
		ConnectionError = -3,

        /// <summary>
        /// システム:アカウントが存在しない
        /// </summary>
        [EnumMember(
			Value = "NotFoundAccount"
		)]
		NotFoundAccount = -4,

        /// <summary>
        /// システム:パラメータが無効
        /// </summary>
        [EnumMember(
			Value = "InvalidParameter"
		)]
		InvalidParameter = -5,

        /// <summary>
        /// システム:サービスロック中
        /// </summary>
        [EnumMember(
			Value = "ServiceLocked"
		)]
		ServiceLocked = -6,

        /// <summary>
        /// システム:ログイン済み
        /// </summary>
        [EnumMember(
			Value = "AlreadyLogin"
		)]
		AlreadyLogin = -7,

        /// <summary>
        /// システム:クライアントバージョンがサポートされていない
        /// </summary>
        [EnumMember(
			Value = "ClientVersionNotSupported"
		)]
		ClientVersionNotSupported = -8,

        /// <summary>
        /// システム:メンテナンス中
        /// </summary>
        [EnumMember(
			Value = "UnderMaintenance"
		)]
		UnderMaintenance = -9,

        /// <summary>
        /// システム:アクセストークンが無効
        /// </summary>
        [EnumMember(
			Value = "InvalidAccessToken"
		)]
		InvalidAccessToken = -10,

        /// <summary>
        /// システム:クライアントが無効
        /// </summary>
        [EnumMember(
			Value = "InvalidClient"
		)]
		InvalidClient = -11,

        #endregion

        #region Account / アカウント

        /// <summary>
        /// アカウント:ログイン失敗
        /// </summary>
        [EnumMember(
			Value = "LoginFailed"
		)]
		LoginFailed = -101,

        /// <summary>
        /// アカウント:アカウントロック
        /// </summary>
        [EnumMember(
			Value = "AccountLocked"
		)]
		AccountLocked = -102,

        /// <summary>
        /// アカウント:未登録
        /// </summary>
        [EnumMember(
			Value = "UnRegistration"
		)]
		UnRegistration = -103,

        /// <summary>
        /// アカウント:メールアドレスが登録されていない
        /// </summary>
        [EnumMember(
			Value = "EmailNotRegistered"
		)]
		EmailNotRegistered = -104,

        #endregion

        #region Operation / 操作

        /// <summary>
        /// 操作:当月登録数超過
        /// </summary>
        [EnumMember(
			Value = "MonthlyCountOver"
		)]
		MonthlyCountOver = -201,

        /// <summary>
        /// 操作:ディスク容量超過
        /// </summary>
        [EnumMember(
			Value = "DiskSpaceOver"
		)]
		DiskSpaceOver = -202,

        /// <summary>
        /// 操作:アップロードファイルサイズ超過
        /// </summary>
        [EnumMember(
			Value = "UploadFileSizeOver"
		)]
		UploadFileSizeOver = -203,

        /// <summary>
        /// 操作:当月サイズ超過
        /// </summary>
        [EnumMember(
            Value = "MonthlySizeOver"
        )]
        MonthlySizeOver = -204,

        /// <summary>
        /// 操作:当月登録ファイル数超過（高速）
        /// </summary>
        [EnumMember(
            Value = "ExpressCountOver"
        )]
        ExpressCountOver = -205,

        /// <summary>
        /// 操作:当月登録ファイル数超過（デジタル）
        /// </summary>
        [EnumMember(
            Value = "DigitalCountOver"
        )]
        DigitalCountOver = -206,

        /// <summary>
        /// 操作:デジタル化申し込みがロック中
        /// </summary>
        [EnumMember(
            Value = "DigitizeLock"
        )]
        DigitizeLock = -207,

        /// <summary>
        /// 操作:ポイント不足
        /// </summary>
        [EnumMember(
            Value = "PointOut"
        )]
        PointOut = -208,

        #endregion

        #region View / 参照

        /// <summary>
        /// 参照:ファイルが存在しない
        /// </summary>
        [EnumMember(
			Value = "FileNotExists"
		)]
		FileNotExists = -301,

        /// <summary>
        /// 参照:ファイルが既に存在する
        /// </summary>
        [EnumMember(
            Value = "FileAlreadyExists"
        )]
        FileAlreadyExists = -302,

        /// <summary>
        /// 参照:フレームが存在しない
        /// </summary>
        [EnumMember(
			Value = "FrameNotExists"
		)]
		FrameNotExists = -303,

        /// <summary>
        /// 参照:フレームが既に存在する
        /// </summary>
        [EnumMember(
            Value = "FrameAlreadyExists"
        )]
        FrameAlreadyExists = -304,

        /// <summary>
        /// 参照:ファイル状態が無効
        /// </summary>
        [EnumMember(
			Value = "InvalidFileStatus"
		)]
		InvalidFileStatus = -305,

        /// <summary>
        /// NoData (-306) and the two codes after it carry only a name with no summary. Like the
        /// rest of the view band, the status string BaseResult holds for it is the bare name
        /// "NoData".
        /// </summary>
        [EnumMember(
            Value = "NoData"
        )]
        NoData = -306,

        /// <summary>
        /// Status on a reply holding either "DuplicateData" or "-307" yields this member.
        /// </summary>
        [EnumMember(
            Value = "DuplicateData"
        )]
        DuplicateData = -307,

        /// <summary>
        /// AlreadyUpdate (-308) closes the view band. The upload band resumes at -701, so the
        /// numbers in between are unused.
        /// </summary>
        [EnumMember(
            Value = "AlreadyUpdate"
        )]
        AlreadyUpdate = -308,

        #endregion

        #region Upload / アップロード

        /// <summary>
        /// アップロード:エラー
        /// </summary>
        [EnumMember(
            Value = "UploadError"
        )]
        UploadError = -701,

        /// <summary>
        /// アップロード:ファイルタイプが無効
        /// </summary>
        [EnumMember(
            Value = "InvalidFileType"
        )]
        InvalidFileType = -702,

        #endregion

        /// <summary>
        /// サポートされていない操作
        /// </summary>
        [EnumMember(
			Value = "NoSupportOperation"
		)]
		NoSupportOperation = -9001
	}
}
