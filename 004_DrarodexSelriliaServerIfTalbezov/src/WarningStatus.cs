using System.Runtime.Serialization;

namespace Drarodex.Selrilia.Server.If.Talbezo.v1_0
{
	/// <summary>
	/// 警告ステータス。
	/// </summary>
	[DataContract]
	public enum WarningStatus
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
			Value = "NoWarning"
		)]
		NoWarning = 0,

        /// <summary>
        /// 警告:アプリケーション制限
        /// </summary>
        [EnumMember(
			Value = "ApplicationLimit"
		)]
		ApplicationLimit = -1,

        /// <summary>
        /// 警告:当月アップロード数制限
        /// </summary>
        [EnumMember(
			Value = "UploadCountLimit"
		)]
		UploadCountLimit = -2,

        /// <summary>
        /// 警告:当月アップロード数残存制限
        /// </summary>
        [EnumMember(
			Value = "UploadCountAvailableLimit"
		)]
		UploadCountAvailableLimit = -3,

        /// <summary>
        /// 警告:カード未登録
        /// </summary>
        [EnumMember(
			Value = "CardNotRegistered"
		)]
		CardNotRegistered = -4,

        /// <summary>
        /// 警告:クライアント更新
        /// </summary>
        [EnumMember(
			Value = "UpdateClient"
		)]
		UpdateClient = -5,

        /// <summary>
        /// 警告:サービス利用不可
        /// </summary>
        [EnumMember(
			Value = "ServiceDisabled"
		)]
		ServiceDisabled = -6,

        /// <summary>
        /// 警告:残ポイント
        /// </summary>
        [EnumMember(
            Value = "RemainingPoints"
        )]
        RemainingPoints = -7
    }
}
