/*
 * Wraps the HTTP POST calls a card-scanning client makes to a web service: login, fetching the
 * organization list, trial status, remaining trial count, and a three-step card upload (start, one
 * call per card, end). Each public method gets a request from makeHttpReqObj and writes a
 * form-urlencoded or multipart body. It then reads the whole response as text, deserializes it as
 * JSON with DataContractJsonSerializer, and copies chosen fields into a Hashtable. The session
 * travels as a PLAY_SESSION cookie value: the caller passes it in, and each method returns a value
 * from GetCookie and CookieGeneration under the "cookie" key for the next call. doUploadStart
 * returns send_date and tranid, which doUpload and doUploadEnd take as their date and transaction
 * arguments. Most failures come back as null rather than an exception.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Data;
using System.Security.Cryptography;
using System.Web;
using System.Runtime.Serialization.Json;

namespace bizcardCommon
{
    /// <summary>
    /// Has no fields, so calls share no instance state; the only shared effect is the process-wide
    /// certificate callback that makeHttpReqObj installs.
    /// </summary>
    public class webAPIProcess
    {
        /// <summary>
        /// ログイン要求API
        /// </summary>
        /// <param name="strUserID"></param>
        /// <param name="strPassword"></param>
        /// <param name="iPDepartCode"></param>
        /// <param name="strMachineName"></param>
        /// <param name="strUserName"></param>
        /// <param name="strIPAddress"></param>
        /// <param name="strOS"></param>
        /// <returns></returns>
        public Hashtable doLogin(string strUserID, string strPassword, string strURL, string strVersion, string strOption)
        {
            // Filled only after the response parses, so a caller gets either the full set of keys
            // or null, never a partial table.
            Hashtable hashResAPI = new Hashtable();
            DateTime curTime = DateTime.Now;
            try
            {
                var Time = curTime.ToString("yyyyMMddHHmmss");
            }catch (Exception ex)
            {
                return null;
            }
            Byte[] postdata;

            Stream stream;
            WebRequest request = null;
            try
            {
                // Only a failure to build the request becomes a ConnectException; a failure to
                // send or read later returns null, so callers must handle both outcomes.
                request = makeHttpReqObj(strURL, "/authenticate");
            }
            catch (Exception ex)
            {
                throw new bizcardCommon.exception.ConnectException("接続に失敗しました");
            }

            // The user ID and password are URL-encoded (UTF-8), so an '&', '=', '+' or non-ASCII
            // character reaches the server as typed and the ASCII conversion below loses nothing.
            string data = "email=" + HttpUtility.UrlEncode(strUserID) + "&password=" + HttpUtility.UrlEncode(strPassword) + "&target=bizcard";
            postdata = Encoding.ASCII.GetBytes(data);
            // Set before GetRequestStream so the declared length matches the body; with ASCII the
            // byte count equals the character count of the encoded string.
            request.ContentLength = postdata.Length;

            try
            {
                // A connection failure while writing the body ends here and returns null, not
                // ConnectException.
                stream = request.GetRequestStream();
                stream.Write(postdata, 0, postdata.Length);
                stream.Flush();
                stream.Close();
            }
            catch (Exception ex)
            {
                return null;
            }
            try
            {
                // For HttpWebRequest a non-success HTTP status throws WebException here, which the
                // catch below turns into null.
                WebResponse response = request.GetResponse();
                WebHeaderCollection Header = response.Headers;
                stream = response.GetResponseStream();

                string json = "";
                string line = "";

                StreamReader reader = new StreamReader(stream);
                // Joining lines with no separator drops the line breaks, which only removes
                // whitespace between JSON tokens.
                while ((line = reader.ReadLine()) != null)
                {
                    json += line;
                }
                reader.Close();
                var ser = new DataContractJsonSerializer(typeof(ResInfoLogin));
                // The text is re-encoded as UTF-16LE bytes; DataContractJsonSerializer detects
                // UTF-16 input, so the string is read back unchanged.
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
                var stream2 = new System.IO.MemoryStream(bytes);
                ResInfoLogin loginInfo = (ResInfoLogin)ser.ReadObject(stream2);

                string billCode = loginInfo.billCode;
                // Starts at 0 but is always overwritten by one of the two branches below.
                int departCode = 0;
                // SQLiteでは、DBNullの挿入ができないので、
                // ありえない値をdepartCodenullableのかわりに、代用する
                if (String.IsNullOrEmpty(loginInfo.departCode))
                {
                    departCode = int.MaxValue;
                }else
                {
                    // A non-numeric department code makes Convert.ToInt32 throw; the catch turns
                    // that into a null result, e.g. "12" gives 12 but "A1" gives null.
                    departCode = System.Convert.ToInt32(loginInfo.departCode);
                }
                // Each key is added once; Hashtable.Add would throw on a duplicate key, so new
                // keys must not reuse these names.
                hashResAPI.Add("statusCode", loginInfo.statusCode);
                hashResAPI.Add("employeeCode", loginInfo.employeeCode); 
                hashResAPI.Add("departCode", departCode);
                hashResAPI.Add("billCode", billCode);
                hashResAPI.Add("errorMessage", loginInfo.errorMessage);
                hashResAPI.Add("option", loginInfo.option);
                if (String.IsNullOrEmpty(loginInfo.groupCode))
                {
                    // 空白の時、未登録での値0に強制する
                    loginInfo.groupCode = "0";
                }
                // Stored under "groupid", not "groupCode", and kept as a string such as "0" or
                // "5".
                hashResAPI.Add("groupid", loginInfo.groupCode);

                //出力されたクッキーを探すし、Generationメソッドに渡し、
                //正規のセッションキーを得って、ハッシュテーブルにブチ込む
                string CheckCookie = null;
                // Reads the response headers, so the value is the PLAY_SESSION the server sent in
                // Set-Cookie, or null if it sent none.
                CheckCookie = GetCookie(Header);
                hashResAPI.Add("cookie", CheckCookie);
            }catch (WebException ex)
            {
                // Reached for HTTP error statuses and network failures during the response; both
                // give null, so callers cannot tell them apart.
                return null;                
            }
            catch (Exception ex)
            {
                return null;
            }
            return hashResAPI;

        }

        /// <summary>
        /// 部署・社員取得のＡＰＩ
        /// </summary>
        /// <param name="strUserID"></param>
        /// <param name="intCompanyCode"></param>
        /// <param name="strMachineName"></param>
        /// <param name="strUserName"></param>
        /// <param name="strIPAddress"></param>
        /// <param name="strOS"></param>
        /// <returns></returns>
        public Hashtable getOrganization(string strUserID, string strVersion, string strURL, string Cookie) 
        {
            DataTable dtDepart = null;

            try
            {
                
                // Builds the empty seven-column table each user becomes one row of.
                dtDepart = makeDepartDT();

                // Sends no form fields; the session cookie alone identifies the caller.
                WebRequest request = makeHttpReqObj(strURL, "/Users/get");
                request.Headers.Set("cookie", "PLAY_SESSION=" + Cookie);

                Stream stream;
                // Opening and closing the request stream without writing sends the POST with an
                // empty body.
                stream = request.GetRequestStream();
                stream.Flush();
                stream.Close();
                    
                WebResponse response = request.GetResponse();
                // Taken from the request rather than the response, so GetCookie finds the "cookie"
                // header set above and the returned value is the Cookie passed in.
                WebHeaderCollection Header = request.Headers;
                stream = response.GetResponseStream();

                string json = "";
                string line = "";

                StreamReader reader = new StreamReader(stream);
                while ((line = reader.ReadLine()) != null)
                {
                    json += line;
                }
                reader.Close();
                var ser = new DataContractJsonSerializer(typeof(ResInfoOrganization));
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
                var stream2 = new System.IO.MemoryStream(bytes);
                ResInfoOrganization organizations = (ResInfoOrganization)ser.ReadObject(stream2);

                // Loops by the count field the server reports; if it is larger than the user
                // array, the indexing throws and the whole call returns null.
                for (int i = 0; i < organizations.count;i++ )
                {
                    DataRow row = dtDepart.NewRow();
                    string DepartCodeString = System.Convert.ToString(organizations.user[i].depart.id);
                    if (String.IsNullOrEmpty(DepartCodeString) || String.IsNullOrEmpty(organizations.user[i].fullDepartName))
                    {
                        row["departCode"] = int.MaxValue;
                        row["departName"] = "なし";
                    }
                    else
                    {
                        // The Int32 column converts the string on assignment, so "12" is stored as
                        // 12 and a non-numeric id throws, making the call return null.
                        row["departCode"] = DepartCodeString;
                        row["departName"] = organizations.user[i].fullDepartName;
                    }
                    row["employeeCode"] = organizations.user[i].id;
                    row["employeeName"] = organizations.user[i].fullName;
                    row["email"] = organizations.user[i].email;
                    // The response carries no belong code or level, so both Int32 columns get
                    // int.MinValue as a filler value.
                    row["belongCode"] = int.MinValue;
                    row["level"] = int.MinValue;
                    dtDepart.Rows.Add(row);
                }

                Hashtable hashResAPI = new Hashtable();
                // Returned under "depart"; an empty user list still returns an empty table rather
                // than null.
                hashResAPI.Add("depart", dtDepart);

                //出力されたクッキーを探すし、Generationメソッドに渡し、
                //正規のセッションキーを得って、ハッシュテーブルにブチ込む
                string CheckCookie = null;

                //ちぇっくです
                CheckCookie = GetCookie(Header);
                hashResAPI.Add("cookie", CheckCookie);
                
                return hashResAPI;
            }
            catch (Exception ex)
            {
                return null ;
            }

        }

         /*画面遷移時無料お試し確認API*/
        public Hashtable getTrial(string strURL, string Cookie)
        {
            try
            {
                // Like getOrganization, this sends an empty POST identified only by the session
                // cookie.
                WebRequest request = makeHttpReqObj(strURL, "/Users/getIsTrial");
                request.Headers.Set("cookie", "PLAY_SESSION=" + Cookie);

                Stream stream;
                stream = request.GetRequestStream();
                stream.Flush();
                stream.Close();

                WebResponse response = request.GetResponse();
                // Request-side headers again, so the returned cookie is the value passed in, found
                // through the "cookie" key set above.
                WebHeaderCollection Header = request.Headers;
                stream = response.GetResponseStream();

                string json = "";
                string line = "";

                StreamReader reader = new StreamReader(stream);
                while ((line = reader.ReadLine()) != null)
                {
                    json += line;
                }
                reader.Close();
                var ser = new DataContractJsonSerializer(typeof(ResInfoTrialBool));
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
                var stream2 = new System.IO.MemoryStream(bytes);
                ResInfoTrialBool trialInfo = (ResInfoTrialBool)ser.ReadObject(stream2);

                Hashtable hashResAPI = new Hashtable();
                // Stored under "trial" as the deserialized isTrial value.
                hashResAPI.Add("trial", trialInfo.isTrial); //trueの時は無料お試し

                //出力されたクッキーを探すし、Generationメソッドに渡し、
                //正規のセッションキーを得って、ハッシュテーブルにブチ込む
                string CheckCookie = null;

                //ちぇっくです
                CheckCookie = GetCookie(Header);
                hashResAPI.Add("cookie", CheckCookie);

                return hashResAPI;
            }
            catch (Exception ex)
            {
                return null;
            }

        }

         /*無料お試し時残数獲得API*/
        public Hashtable getTrialCount(string strURL, string Cookie)
        {
            try
            {
                WebRequest request = makeHttpReqObj(strURL, "/Users/getZansu");
                // Holds the request's own header collection; GetCookie later reads it, and it
                // carries the cookie header set next, so the returned value is the Cookie passed
                // in.
                WebHeaderCollection RequestHeader = request.Headers;
                request.Headers.Set("cookie", "PLAY_SESSION=" + Cookie);

                Stream stream;
                stream = request.GetRequestStream();
                stream.Flush();
                stream.Close();

                WebResponse response = request.GetResponse();
                stream = response.GetResponseStream();

                string json = "";
                string line = "";

                StreamReader reader = new StreamReader(stream);
                while ((line = reader.ReadLine()) != null)
                {
                    json += line;
                }
                reader.Close();
                var ser = new DataContractJsonSerializer(typeof(ResInfoTrialZansu));
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
                var stream2 = new System.IO.MemoryStream(bytes);
                ResInfoTrialZansu Info = (ResInfoTrialZansu)ser.ReadObject(stream2);

                Hashtable hashResAPI = new Hashtable();
                // Stored under the same "trial" key getTrial uses, but here it holds the remaining
                // count.
                hashResAPI.Add("trial", Info.Zansu);

                //出力されたクッキーを探すし、Generationメソッドに渡し、
                //正規のセッションキーを得って、ハッシュテーブルにブチ込む
                string CheckCookie = null;

                //ちぇっくです
                CheckCookie = GetCookie(RequestHeader);
                hashResAPI.Add("cookie", CheckCookie);

                return hashResAPI;
            }
            catch (Exception ex)
            {
                return null;
            }

        }

        /// <summary>
        /// データアップロードの開始
        /// </summary>
        /// <param name="strUserID"></param>
        /// <param name="strPasswd"></param>
        /// <returns></returns>
        public Hashtable doUploadStart(string strUserID, string strPassword, string strURL, string Cookie, string strRcvDATE, ArrayList cardReceiverList, string strScannerName, string strVersion, int intCardCount, int checkedFeeehandMemo, string strMemo)
        {
            DateTime curTime = DateTime.Now;
            // A 14-digit local time stamp; it is sent as the date field and returned as send_date
            // so doUpload and doUploadEnd send the same value.
            string strYYYYMMDDHHMISS = curTime.ToString("yyyyMMddHHmmss");

            
            //添付するデータ作成
            Byte[] postdata;
            Stream stream;
            Hashtable hashResAPI = new Hashtable();

            try
            {

            string Passwd = strPassword;

            // ローカルIPアドレスを取得
            string IP_Address = "";
            // The host name is resolved to find an address to report as env_local_ip_address.
            string MachineName = System.Net.Dns.GetHostName();//自分のコンピュータ名を取得する
                    System.Net.IPAddress[] adrList = System.Net.Dns.GetHostAddresses(MachineName);
            // Keeps the last IPv4 address in the list and skips IPv6; with no IPv4 address the
            // field is sent empty.
            foreach (System.Net.IPAddress address in adrList)
            {
                if (address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    IP_Address = address.ToString();
                }
            }


            WebRequest request = makeHttpReqObj(strURL, "/Bizcard/uploadbase");
            request.Headers.Set("cookie", "PLAY_SESSION=" + Cookie);

            // The receivers are joined with commas as each element's ToString text, e.g. a list of
            // 3 and 7 gives "receiver=3,7"; an empty list gives "receiver=".
            string data = "id=" + HttpUtility.UrlEncode(strUserID) + "&password=" + HttpUtility.UrlEncode(Passwd) + "&date=" + strYYYYMMDDHHMISS + "&receiver=" ;
            for (int i = 0; i < cardReceiverList.Count; i++)
            {
                if (i != 0) 
                { 
                    data = data + ",";
                }
                data = data + cardReceiverList[i];
            }
            // The ID, password, memo, scanner name and environment names are URL-encoded.
            // scan_app_option is always sent empty.
            data = data + "&" + "card_count=" + intCardCount + "&receive_date=" + strRcvDATE + "&upload_memo=" + System.Web.HttpUtility.UrlEncode(strMemo) + "&freehandmemo_flag=" + checkedFeeehandMemo + "&scanner_name=" + System.Web.HttpUtility.UrlEncode(strScannerName) + "&env_machine_name=" + System.Web.HttpUtility.UrlEncode(System.Environment.MachineName) + "&env_user_name=" + System.Web.HttpUtility.UrlEncode(System.Environment.UserName) + "&env_local_ip_address=" + IP_Address + "&scan_app_option=" + "&version=" + strVersion; ;
            // ASCII is enough because every field either is URL-encoded or holds digits and
            // separators.
            postdata = Encoding.ASCII.GetBytes(data);
            request.ContentLength = postdata.Length;
           
                stream = request.GetRequestStream();
                stream.Write(postdata, 0, postdata.Length);
                stream.Flush();
                stream.Close();
                WebResponse response = request.GetResponse();
                WebHeaderCollection Header = response.Headers;
                stream = response.GetResponseStream();
                string json = "";
                string line = "";
                
                //Stream型の情報を文字列のJSONにする
                StreamReader reader = new StreamReader(stream);
                while ((line = reader.ReadLine()) != null)
                {
                    //JSON文字列完成
                    json += line;
                }
                reader.Close();
                var ser = new DataContractJsonSerializer(typeof(ResInfoUploadBase));
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
                var stream2 = new System.IO.MemoryStream(bytes);
                ResInfoUploadBase uploadBaseInfo = (ResInfoUploadBase)ser.ReadObject(stream2);
                // send_date is the local time stamp built above, not a value from the server;
                // tranid comes from the response.
                hashResAPI.Add("send_date", strYYYYMMDDHHMISS);
                hashResAPI.Add("tranid", uploadBaseInfo.tranid);
                hashResAPI.Add("statusCode", uploadBaseInfo.statusCode);
                hashResAPI.Add("errorMessage", uploadBaseInfo.errorMessage);

                //出力されたクッキーを探すし、Generationメソッドに渡し、
                //正規のセッションキーを得って、ハッシュテーブルにブチ込む
                string CheckCookie = null;

                //検出したクッキーはヘッダにある
                CheckCookie = GetCookie(Header);
                hashResAPI.Add("cookie", CheckCookie);

                return hashResAPI;
            }
            catch (Exception ex)
            {
                // Any failure, from name resolution to JSON parsing, gives null and no partial
                // result.
                return null;
            }


        }

        /// <summary>
        /// 名刺データアップロード
        /// </summary>
        /// <param name="strUserID"></param>
        /// <param name="Passwd"></param>
        /// <param name="intCompanyCode"></param>
        /// <param name="strYYYYMMDDHHMISS"></param>
        /// <param name="strPicturePath"></param>
        /// <param name="strConnectionString"></param>
        /// <returns></returns>
        public Hashtable doUpload(string strUserID, string Passwd, string strURL, string Cookie, string strSendDATE, int intTranID, string strVersion, String strPicturePath, String strCardName, string strBackPicturePath, string strBackCardName)
        {
            Stream Rstream; //入力用ストリーム
            Hashtable hashResAPI = new Hashtable();
            System.IO.FileStream fs = null;
            try
            {
                //送信する情報を作る

                System.Text.Encoding postEnc = System.Text.Encoding.GetEncoding("UTF-8");
                // Milliseconds since system start, so the boundary is a decimal string such as
                // "123456789", or one with a leading '-' once the counter wraps.
                int TimeBoundary = Environment.TickCount;

                //境界線作成用IntをStringです。
                string boundary = TimeBoundary.ToString();


                // Cast to HttpWebRequest to reach UserAgent; the method and content type set below
                // replace the form defaults from makeHttpReqObj.
                System.Net.HttpWebRequest req = (System.Net.HttpWebRequest)makeHttpReqObj(strURL, "/Bizcard/uploadcard");

                req.UserAgent = "bizcard";
                req.Headers.Set("cookie", "PLAY_SESSION=" + Cookie);
                //POSTにします
                req.Method = "POST";

                //データの形式を参照
                req.ContentType = "multipart/form-data; boundary=" + boundary;

                //バウンダリの情報作る
                string postData = "";

                // Each text part is "--boundary", a Content-Disposition header, a blank line, then
                // the value and CRLF, in the order id, password, date, tranid, version.
                postData = postData + "--" + boundary + "\r\nContent-Disposition: form-data; name=\"id\"\r\n\r\n"
                         + strUserID + "\r\n";
                postData = postData + "--" + boundary + "\r\nContent-Disposition: form-data; name=\"password\"\r\n\r\n"
                         + Passwd + "\r\n";
                postData = postData + "--" + boundary + "\r\nContent-Disposition: form-data; name=\"date\"\r\n\r\n"
                         + strSendDATE + "\r\n";
                postData = postData + "--" + boundary + "\r\nContent-Disposition: form-data; name=\"tranid\"\r\n\r\n"
                         + intTranID + "\r\n";
                postData = postData + "--" + boundary + "\r\nContent-Disposition: form-data; name=\"version\"\r\n\r\n"
                         + strVersion + "\r\n";
                // Opens the file part for card1; the JPEG bytes follow directly after this
                // header's blank line.
                postData = postData + "--" + boundary + "\r\nContent-Disposition: form-data; name=\"card1\"; filename=\""
                         + strCardName
                         + "\"\r\nContent-Type: image/jpeg\r\n\r\n";

                // The text parts go out as UTF-8, so the byte count, not the character count, goes
                // into ContentLength.
                Byte[] postDataBytes = postEnc.GetBytes(postData);
                
                //境界線作成
                postData = "\r\n--" + boundary + "--\r\n";

                Byte[] boundaryBytes = postEnc.GetBytes(postData);

                Console.WriteLine(strPicturePath + "\\" + strCardName);
                //読み込む　アプロードしたいファイル保存された場所、読み込み専用にする
                fs = new System.IO.FileStream(strPicturePath + "\\" + strCardName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                //送信する情報の(バウンダリの長さ＋境界線の長さ＋ファイルの長さ)
                //で送る情報の長さを決める
                req.ContentLength = postDataBytes.Length + boundaryBytes.Length + fs.Length;

                //書き込みよーいまずは入力ストリーム立ち上げます
                Rstream = req.GetRequestStream();
               
                Rstream.Write(postDataBytes, 0, postDataBytes.Length);

                //ファイル読み込み用の元…
                byte[] buffer = new byte[fs.Length];
                int bytesRead = 0;

                while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) != 0)
                {
                    Rstream.Write(buffer, 0, bytesRead);
                }

                //ファイル送信終了
                fs.Close();

                //境界線送信
                Rstream.Write(boundaryBytes, 0, boundaryBytes.Length);
                // The trailer must follow the file so the server sees the closing boundary at the
                // declared length.
                Rstream.Flush();
                Rstream.Close();

                WebResponse response = req.GetResponse();
                WebHeaderCollection Header = response.Headers;
                Stream stream = response.GetResponseStream();

                string json = "";
                string line = "";

                StreamReader reader = new StreamReader(stream);
                while ((line = reader.ReadLine()) != null)
                {
                    json += line;
                }
                reader.Close();

                //欲しい情報を抜き出す。(ログインとほぼ同じ)
                var ser = new DataContractJsonSerializer(typeof(ResInfoUploadCard));
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
                var stream2 = new System.IO.MemoryStream(bytes);
                ResInfoUploadCard uploadCardInfo = (ResInfoUploadCard)ser.ReadObject(stream2);

                hashResAPI.Add("statusCode", uploadCardInfo.statusCode);
                hashResAPI.Add("cardid", uploadCardInfo.cardid);
                hashResAPI.Add("errorMessage", uploadCardInfo.errorMessage);

                //出力されたクッキーを探すし、Generationメソッドに渡し、
                //正規のセッションキーを得って、ハッシュテーブルにブチ込む
                string CheckCookie = null;

                CheckCookie = GetCookie(Header);
                hashResAPI.Add("cookie", CheckCookie);

                return hashResAPI;
            }catch (Exception ex)
            {
                // Closes the file if the failure came before the normal close above, so the
                // picture is not left locked.
                if (fs != null) fs.Close();
                return null;
            }
        }


        public Hashtable doUploadEnd(string strUserID, string Passwd,string Cookie ,string strYYYYMMDDHHMISS, string strURL,int intTranID, int intCardCount, string strVersion)
        {
            Hashtable hashResAPI = new Hashtable();

            try
            {
                // The date and tranid sent here must be the send_date and tranid doUploadStart
                // returned for this batch.
                WebRequest request = makeHttpReqObj(strURL, "/Bizcard/uploadend");
                //クッキー投げる
                request.Headers.Set("cookie", "PLAY_SESSION=" + Cookie);

                // Used to join the fields in the form body, e.g. "id=...&password=...&date=...".
                char c = '&';

                // As in doLogin, the ID and password are URL-encoded.
                string data = "id=" + HttpUtility.UrlEncode(strUserID) +  c +  "password=" + HttpUtility.UrlEncode(Passwd) + c + "date=" + strYYYYMMDDHHMISS + c + "tranid=" + intTranID + c + "card_count=" + intCardCount + c + "version=" + strVersion;

                // ASCII is enough because the ID and password are encoded and the other fields are
                // digits or version text.
                Byte[] postdata = Encoding.ASCII.GetBytes(data);
                request.ContentLength = postdata.Length;

                Stream stream;
                stream = request.GetRequestStream();
                stream.Write(postdata, 0, postdata.Length);
                stream.Flush();
                stream.Close();

                WebResponse response = request.GetResponse();
                WebHeaderCollection Header = response.Headers;
                stream = response.GetResponseStream();

                //返ってきた情報をハッシュテーブルに移動
                string json = "";
                string line = "";

                //Stream型の情報を文字列のJSONにする
                StreamReader reader = new StreamReader(stream);
                while ((line = reader.ReadLine()) != null)
                {
                    //JSON文字列完成
                    json += line;
                }
                reader.Close();

                //返ってい文字をJSONとして見る
                var ser = new DataContractJsonSerializer(typeof(ResInfoUploadEnd));
                byte[] bytes = System.Text.Encoding.Unicode.GetBytes(json);
                var stream2 = new System.IO.MemoryStream(bytes);
                ResInfoUploadEnd uploadEndInfo = (ResInfoUploadEnd)ser.ReadObject(stream2);

                hashResAPI.Add("statusCode", uploadEndInfo.statusCode);
                hashResAPI.Add("errorMessage", uploadEndInfo.errorMessage);

                //出力されたクッキーを探すし、Generationメソッドに渡し、
                //正規のセッションキーを得って、ハッシュテーブルにブチ込む
                string CheckCookie=null;

                // Reads the response headers, so a new PLAY_SESSION from the server is returned,
                // or null if none was sent.
                CheckCookie = GetCookie(Header);
                hashResAPI.Add("cookie", CheckCookie);

                return hashResAPI;
            }catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the PLAY_SESSION value: the text after the first '=' up to the first ';'. For
        /// example, "PLAY_SESSION=abc; Path=/" gives "abc". If several entries match, the last one
        /// wins. With no match, or no cookie header at all, it returns null.
        /// </summary>
        private string CookieGeneration(string[] cookies)
        {
            string playCookieRe=null;
            int i;
            foreach (string x in cookies){
                //PLAY_SESSIONを探す
                if (0 <= x.IndexOf("PLAY_SESSION=")) { 
                //中身見てみよう
                    
                    i = 0;

                    i = x.IndexOf("=");
                    if(i > 0){
                        //もうCookieいらないよ！
                        playCookieRe=x.Remove(0,i + 1);
                    }

                    i = playCookieRe.IndexOf(";");
                    // A value with no ';' is kept whole, so "PLAY_SESSION=abc" gives "abc".
                    if (i > 0)
                    {
                        //;以降を削る
                        playCookieRe =playCookieRe.Remove(i);
                    }
                }
            }

            return playCookieRe;
        }

        /// <summary>
        /// Takes the values of the last "Set-Cookie" or "cookie" header. GetValues by index relies
        /// on AllKeys and index order matching. If neither header is present, cookieValues stays empty.
        /// </summary>
        private string GetCookie(WebHeaderCollection Header){
            int i = 0;
            string[] cookieValues=new string[0];

            foreach (string a in Header.AllKeys)
            {

                // The two names are the response's Set-Cookie header and the request header the
                // methods set as "cookie"; the comparison is exact and case-sensitive.
                if (a=="Set-Cookie" || a=="cookie" ) 
                    //GetValues(i)の引数は数字
                    //ヘッダから情報を持ってくる
                    cookieValues = Header.GetValues(i);
                    
                // Outside the if, which governs only the assignment, so i advances for every key
                // and stays the index of the current key.
                i++;
                }
            
            //クッキーを探す
            return CookieGeneration(cookieValues);
        }

        /// <summary>
        /// 組織のDatatableの作成
        /// </summary>
        /// <returns></returns>
        private DataTable makeDepartDT()
        {
            // Seven columns; departCode, belongCode, level and employeeCode are Int32, so values
            // assigned to them are converted or rejected on assignment.
            DataTable dtDepart = new DataTable();
            DataColumn column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "departCode";
            dtDepart.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "departName";
            dtDepart.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "belongCode";
            dtDepart.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "level";
            dtDepart.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "employeeCode";
            dtDepart.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "employeeName";
            dtDepart.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "email";
            dtDepart.Columns.Add(column);

            return dtDepart;
        }

        /// <summary>
        /// 社員のDatatableの作成
        /// </summary>
        /// <returns></returns>
        private DataTable makeEmployeeDT()
        {
            // A three-column table of employee code, name and department code.
            DataTable dtEmployee = new DataTable();
            DataColumn column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "employeeCode";
            dtEmployee.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "employeeName";
            dtEmployee.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "departCode";
            dtEmployee.Columns.Add(column);

            return dtEmployee;
        }

        /// <summary>
        /// MD5作成
        /// </summary>
        /// <param name="strUserID"></param>
        /// <param name="strYYYYMMDDHHMISS"></param>
        /// <returns></returns>
        private string makeMD5(string strUserID, string strYYYYMMDDHHMISS)
        {
            string strCipherTarget;
            strCipherTarget = "bizcard" + strUserID + strYYYYMMDDHHMISS;
            // The API returns the 32-character hex digest in upper case; ToLower gives lowercase
            // hex of "bizcard" + ID + time stamp.
            string strHexMD5 = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strCipherTarget, "md5").ToLower();
            return strHexMD5;
        
        }
        
        /// <summary>
        /// MD5作成bizcard　+　UserIDしかないパータン
        /// </summary>
        /// <param name="strUserID"></param>
        /// <returns></returns>
        private string makeMD5(string strUserID)
        {
            string strCipherTarget;
            strCipherTarget = "bizcard" + strUserID ;
            // Same as the overload above but hashes only "bizcard" + ID, so the result is the same
            // for every call with that ID.
            string strHexMD5 = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(strCipherTarget, "md5").ToLower();
            return strHexMD5;
        }

        /// <summary>
        /// Blowfishの暗号化
        /// </summary>
        /// <param name="key"></param>
        /// <param name="src"></param>
        /// <returns></returns>
        private string doCiper(string strKey, string strTargetWord)
        {
            byte[] sBytes;
            Encoding utf8Enc = System.Text.Encoding.GetEncoding("UTF-8");
            sBytes = utf8Enc.GetBytes(strTargetWord);

            byte[] customerSrc;
            // Always pads between 1 and BLOCK_SIZE bytes: for example, if BLOCK_SIZE is 8, 13
            // bytes get 3 bytes of value 3 and 16 bytes get a full block of 8s, so decrypt can
            // always strip it.
            int nPad = Const.BLOCK_SIZE - (sBytes.Length % Const.BLOCK_SIZE);
            byte[] nsrc = new byte[sBytes.Length + nPad];
            Buffer.BlockCopy(sBytes, 0, nsrc, 0, sBytes.Length);

            for (int n = sBytes.Length; n < nsrc.Length; n++)
            {
                nsrc[n] = (byte)nPad;
            }

            BlowFishCS.BlowFish bf = new BlowFishCS.BlowFish(strKey);
            // ECB mode encrypts each block separately with the key passed to the BlowFish
            // constructor.
            customerSrc = bf.Encrypt_ECB(nsrc);

            // Base64 can contain '+', '/' and '=', so the result is URL-encoded to survive in a
            // form body.
            return HttpUtility.UrlEncode(System.Convert.ToBase64String(customerSrc));
        }

        private string decrypt(string strKey, string strTargetWord)
        {
            string retString = "";
            //将 string 轉回 byte[] 並作解密 
            byte[] sBytes = Convert.FromBase64String(strTargetWord);
            BlowFishCS.BlowFish bf = new BlowFishCS.BlowFish(strKey);
            byte[] dBytes = bf.Decrypt_ECB(sBytes);
            //去除 padding 
            int nPad = Math.Min((int)dBytes[dBytes.Length - 1], Const.BLOCK_SIZE);
            byte[] dstBytes = new byte[dBytes.Length - nPad];
            Buffer.BlockCopy(dBytes, 0, dstBytes, 0, dstBytes.Length);
            //轉回字串 
            retString = Encoding.UTF8.GetString(dstBytes);

            return retString;

        }

        /// <summary>
        /// HTTPReqObj
        /// </summary>
        /// <returns></returns>
        private WebRequest makeHttpReqObj(string strURL,string URLEnd)
        {
            // Assigned on every call; the callback is process-wide and applies to all HTTPS
            // requests made through ServicePointManager, not only this one.
            ServicePointManager.ServerCertificateValidationCallback = this.OnRemoteCertificateValidationCallback;

                //送信するサーバへの情報
                WebRequest request = WebRequest.Create(strURL + URLEnd);

                //送る情報の規格を変えられます
                request.Method = "POST";

                // The default for the urlencoded bodies; doUpload replaces it with
                // multipart/form-data.
                request.ContentType = "application/x-www-form-urlencoded";
                return request;
        }

        private bool OnRemoteCertificateValidationCallback(Object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when there are no policy errors, the same test the
            // default validation makes.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }
    }

}
