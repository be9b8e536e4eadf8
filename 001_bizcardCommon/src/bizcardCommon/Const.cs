using System;

namespace bizcardCommon
{
    /// <summary>
    /// 定数クラス
    /// </summary>
    public class Const
    {
        #region 定数

        // REQ パラメーター名前リスト
        /// <summary>
        /// ユーザ名   
        /// </summary>
        public const String REQ_PARAM_EMAIL          = "email";

        /// <summary>
        /// 暗号化パスワード
        /// </summary>
        public const String REQ_PARAM_PASSWD        = "password";

        /// <summary>
        /// 送信日時
        /// </summary>
        public const String REQ_PARAM_SENDDT        = "date";

        /// <summary>
        /// API種別
        /// </summary>
        public const String REQ_PARAM_ACTION        = "action";

        /// <summary>
        /// 親バック部署ID
        /// </summary>
        public const String REQ_PARAM_TARGET        = "target";

        /// <summary>
        /// バージョン番号
        /// </summary>
        public const String REQ_PARAM_VER           = "version";

        /// <summary>
        /// オプション情報
        /// </summary>
        public const String REQ_PARAM_OPTION        = "option";

        /// <summary>
        /// 転送IDの受け取りID
        /// </summary>
        public const String REQ_PARAM_ID            = "id";

        /// <summary>
        /// 受信者
        /// </summary>
        public const String REQ_PARAM_RECEIVER      = "receiver";

        /// <summary>
        /// アップロードする名刺数
        /// </summary>
        public const String REQ_PARAM_CARD_COUNT = "card_count";

        /// <summary>
        /// 名刺受領日
        /// </summary>
        public const String REQ_PARAM_RCVDATE = "receive_date";

        /// <summary>
        /// 手書きメモの有無
        /// </summary>
        public const String REQ_PARAM_FREE_HANDMEMO_FLG = "freehandmemo_flag";

        /// <summary>
        /// スキャナ種別
        /// </summary>
        public const String REQ_PARAM_SCANNER_NAME = "scanner_name";

        /// <summary>
        /// 動作環境情報：マシン名
        /// </summary>
        public const String REQ_PARAM_MACHINE_NAME = "env_machine_name";

        /// <summary>
        /// 動作環境情報：PCユーザー名
        /// </summary>
        public const String REQ_PARAM_PCUSER_NAME = "env_user_name";

        /// <summary>
        /// 動作環境情報：IPアドレス
        /// </summary>
        public const String REQ_PARAM_IPADDR = "env_local_ip_address";

        /// <summary>
        /// スキャン条件情報
        /// </summary>
        public const String REQ_PARAM_SCAN_OPTION = "scan_app_option";

        /// <summary>
        /// 備考欄
        /// </summary>
        public const String REQ_PARAM_MEMO = "upload_memo";

        /// <summary>
        /// カードごとの転送ID
        /// </summary>
        public const String REQ_PARAM_TRANID        = "tranid";

        /// <summary>
        /// 片面画像
        /// </summary>
        public const String REQ_PARAM_CARD1         = "card1";

        /// <summary>
        /// 裏面画像(片面の場合は省略)
        /// </summary>
        public const String REQ_PARAM_CARD2         = "card2";


        /// <summary>
        /// アカウント認証
        /// REQ:action:        login
        /// </summary>
        public const String KIND_ACTION_LOGIN = "login";

        /// <summary>
        /// 親バック組織情報取得
        /// REQ:action:        getOrganization
        /// </summary>
        public const String KIND_ACTION_ORGANIZATION = "getOrganization";

        /// <summary>
        /// 名刺アップロード開始
        /// REQ:action:        uploadbase
        /// </summary>
        public const String KIND_ACTION_START_UPLOAD = "uploadbase";

        /// <summary>
        /// 名刺アップロード
        /// REQ:action:        uploadcard
        /// </summary>
        public const String KIND_ACTION_UPLOAD = "uploadcard";

        /// <summary>
        /// 名刺アップロード終了
        /// REQ:action:        uploadend
        /// </summary>
        public const String KIND_ACTION_END_UPLOAD = "uploadend";

        // RES パラメーター名前リスト
        /// <summary>
        /// ステータスコード
        /// </summary>
        public const String STATUS_CODE             = "statusCode";
        
        /// <summary>
        /// 部署リスト
        /// </summary>
        public const String DEPART_INFO_LIST        = "depart";
        
        /// <summary>
        /// 社員リスト
        /// </summary>
        public const String EMPLOYEE_INFO_LIST      = "employee";
        
        /// <summary>
        /// 社員コード
        /// </summary>
        public const String EMPLOYEE_CODE           = "employeeCode";
        
        /// <summary>
        /// 社員名
        /// </summary>
        public const String EMPLOYEE_NAME           = "employeeName";
        
        /// <summary>
        /// メールアドレス
        /// </summary>
        public const String E_MAIL                  = "email";
        
        /// <summary>
        /// 部署コード
        /// </summary>
        public const String DEPART_CODE             = "departCode";
        
        /// <summary>
        /// 部署名
        /// </summary>
        public const String DEPART_NAME             = "departName";
        
        /// <summary>
        /// 部署所属コード
        /// </summary>
        public const String BELONG_CODE             = "belongCode";
        
        /// <summary>
        /// 階層
        /// </summary>
        public const String LEVEL                   = "level";
        
        /// <summary>
        /// 単票コード
        /// </summary>
        public const String BILL_CODE               = "billCode";
        
        /// <summary>
        /// エラー情報
        /// </summary>
        public const String ERROR_MESSAGE           = "errorMessage";

        /// <summary>
        /// オプション情報
        /// </summary>
        public const String OPTION                  = "option";

        /// <summary>
        /// 名刺ID
        /// </summary>
        public const String CARD_ID                  = "cardid";

        /// <summary>
        /// アップロードグループ作成完了
        /// </summary>
        public const String GROUP_ID = "groupid";

        // プロパティ
        public const String COOKIE                  = "cookie";

        public const String TRAIAL                  = "trial";


        /// <summary>
        /// ハッシュ生成用パラメータ名
        /// パスワード暗号化文字列格納用
        /// </summary>
        public const String HASHKEY_ENC_PASSWD      = "enc_password";

        /// <summary>
        /// ハッシュ生成用パラメータ名
        /// 送信日時格納用
        /// </summary>
        public const String HASHKEY_SENDDT          = "send_date";

        /// <summary>
        /// ハッシュ生成用パラメータ名
        /// 転送ID格納用
        /// </summary>
        public const String HASHKEY_TRANID = "tranid";


        /// <summary>
        /// パスワード暗号化のプレフィックス
        /// </summary>
        public const String ENC_PREFIX = "bizcard";

        // バーチャルディレクトリ名
        /// <summary>
        /// prefix
        /// </summary>
        public const String URL_VIRTUAL_PREFIX = @"/authenticate";

        /// <summary>
        /// 部署取得URL終端文字列
        /// </summary>
        public const String URL_VIRTUAL_DEPART_END = @"/Users/get";

        /// <summary>
        /// urlにつく先頭文字列
        /// </summary>
        public const String URL_START = "http://";


        /// <summary>
        /// アップロードベース終端文字列
        /// </summary>
        public const String URL_VIRTUAL_UP_BASE_END = "/Bizcard/uploadbase";

        /// <summary>
        /// カードアップロード終端文字列
        /// </summary>
        public const String URL_VIRTUAL_UP_CARD_END = "/Bizcard/uploadcard";

        /// <summary>
        /// アップロード終了終端文字列
        /// </summary>
        public const String URL_VIRTUAL_UP_END_END = "/Bizcard/uploadend";

        /// <summary>
        /// トライアルURL
        /// </summary>
        public const String URL_VIRTUAL_TRIAL = "/Users/getIsTrial";

        /// <summary>
        /// トライアルカウント
        /// </summary>
        public const String URL_VIRTUAL_TRIAL_COUNT = "/Users/getZansu";
        

        /// <summary>
        /// 暗号化処理のための最大文字数
        /// ビットに変換後8の倍数に調整するために必要
        /// </summary>
        public const int    BLOCK_SIZE              = 8;


        /// <summary>
        /// API種別
        /// アカウント認証
        /// </summary>
        public const string ACTION_LOGIN            = @"login";

        /// <summary>
        /// API種別
        /// 親バック組織情報取得
        /// </summary>
        public const string ACTION_GET_ORGANIZATION = @"getOrganization";

        /// <summary>
        /// API種別
        /// 名刺アップロード開始
        /// </summary>
        public const string ACTION_START_UPLOAD     = @"uploadbase";

        /// <summary>
        /// API種別
        /// 名刺アップロード
        /// </summary>
        public const string ACTION_UPLOAD           = @"uploadcard";

        /// <summary>
        /// API種別
        /// 名刺アップロード終了
        /// </summary>
        private const string ACTION_END_UPLOAD      = @"uploadend";

        #endregion

        #region publicステータスコード定数

        /// <summary>
        /// 未判定
        /// </summary>
        public const Int32 NotDefine                = 0;

        /// <summary>
        /// リクエスト処理正常終了
        /// </summary>
        public const Int32 NoError                  = 1;

        /// <summary>
        /// VCard作成完了
        /// </summary>
        public const Int32 NoErrorVcard             = 200;

        /// <summary>
        /// ユーザー認証エラー 401
        /// </summary>
        public const Int32 AuthError                = 401;

        /// <summary>
        /// アカウント不正 420
        /// </summary>
        public const Int32 InvalidAccountError      = 420;

        /// <summary>
        /// ライセンス不足 421
        /// </summary>
        public const Int32 NoLicenseError           = 421;

        /// <summary>
        /// サーバーエラー 500
        /// </summary>
        public const Int32 ServerError              = 500;

        #endregion

    }
}
