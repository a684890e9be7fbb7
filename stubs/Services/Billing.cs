// Plain stand-in for the phone SDKs' billing side (MSDK/Midas, Baidu, Downjoy, Wandoujia, XiaoMi, NGame, Oppo,
// Qihoo, Taiwan, UC, Vietnamese, Vivo, Zalmevia): the native pay methods that the game's *SDKAndriod classes call
// on the current activity, for the channel the APK carries (SignIn.Channel). The SDK's pay screen is the player's:
// here nobody pays, so every payment answers UNPAID at the next frame through the channel's callback object
// ("BaiduCallback.OnPayCallBack false", "MSDKCallback.OnPayFailure", ...). Only a test's own call to SetPaid(true)
// makes the next payments paid; then the SDK's server first reports the payment to the game's pay page (the URL
// the pay call carries, else the address the game registered with the SDK vendor: the "pay_notify_url" setting)
// and the SDK answers paid. Every start (Activity.Install) is unpaid again.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;

namespace ZM.Services
{
    public static class Billing
    {
        static bool s_Paid;

        /// <summary>Whether the player pays in the SDK's pay screen (false unless a test said so).</summary>
        public static bool Paid { get { return s_Paid; } }

        /// <summary>A test's own call: the player pays (true) or leaves the pay screen without paying (false).</summary>
        public static void SetPaid(bool paid)
        {
            s_Paid = paid;
            Activity.Record("billing: the player " + (paid ? "pays" : "doesn't pay"));
        }

        /// <summary>The payments the SDK took (one line each: channel, what was asked, paid or not).</summary>
        public static readonly List<string> Payments = new List<string>();

        internal static void Register()
        {
            s_Paid = false;
            lock (Payments) Payments.Clear();
            switch (SignIn.Channel)
            {
                case "msdk":
                    // MSDKAndroid.QQPay/WXPay: openId, token, pf, pfKey, saveValue (ingots), zoneId (server_role)
                    Activity.Register("QQPay", a => MsdkPay("QQPay", a));
                    Activity.Register("WXPay", a => MsdkPay("WXPay", a));
                    // MSDKAndroid.QQOpenService: openId, tokenPay, pf, pfKey, zoneId, title, forSuperUser
                    Activity.Register("QQOpenService", a => MsdkOpenService(a));
                    break;
                case "baidu":
                    // price (fen), sid, roleid, acer
                    Pay("baiduPay", "BaiduCallback", a => Order(price: Fen(a[0]), sid: a[1], role: a[2], acer: a[3]));
                    break;
                case "downjoy":
                    // money (yuan), product name, description, server name, role name, server id, role id, acer
                    Pay("downjoyPayment", "DownjoyCallback", a => Order(price: Yuan(a[0]), name: a[4], sid: a[5], role: a[6], acer: a[7]));
                    break;
                case "ngame":
                    // product id, role name, acer, price (yuan), paid before
                    Pay("NGamePay", "NGameCallback", a => Order(product: a[0], name: a[1], acer: a[2], price: Yuan(a[3])));
                    break;
                case "xiaomi":
                    // amount (yuan), balance, vip, level, party, role name, role id, server name, acer, url, sid
                    Pay("xiaomiSDKPay", "XiaoMiCallback", a => Order(price: Yuan(a[0]), name: a[5], role: a[6], acer: a[8], url: a[9], sid: a[10]));
                    break;
                case "wandoujia":
                    // order description, money (fen), sid, role id, acer
                    Pay("wandouPay", "WandoujiaCallback", a => Order(price: Fen(a[1]), sid: a[2], role: a[3], acer: a[4]));
                    break;
                case "vivo":
                    // product name, product id, price (fen), acer, vip, role level, party, role id, role name, sid, server name, url
                    Pay("doSDKPay", "VivoCallback", a => Order(product: a[1], price: Fen(a[2]), acer: a[3], role: a[7], name: a[8], sid: a[9], url: a[11]));
                    break;
                case "oppo":
                    // product id, product name, url, amount (fen), role id, sid, acer
                    Pay("oppoSDKPay", "OppoCallback", a => Order(product: a[0], url: a[2], price: Fen(a[3]), role: a[4], sid: a[5], acer: a[6]));
                    break;
                case "qihoo":
                    // uid, amount (fen), sid, role id, acer, product name, product id, url
                    Pay("qihooSDKPay", "QihooCallback", a => Order(price: Fen(a[1]), sid: a[2], role: a[3], acer: a[4], product: a[6], url: a[7]));
                    break;
                case "taiwan":
                    // product id, sid, role id, acer
                    Pay("taiwanSDKPay", "TaiwanCallback", a => Order(product: a[0], sid: a[1], role: a[2], acer: a[3]));
                    break;
                case "uc":
                    // sid, role id, role name, level, amount (yuan), url, acer
                    Pay("ucSDKPay", "UCCallback", a => Order(sid: a[0], role: a[1], name: a[2], price: Yuan(a[4]), url: a[5], acer: a[6]));
                    break;
                case "vietnamese":
                    // product id, price, app rate, server id, role id
                    Pay("doPay", "VietnameseCallback", a => Order(product: a[0], price: Yuan(a[1]), sid: a[3], role: a[4]));
                    break;
                case "zalmevia":
                    // the SDK's own shop (role name, role id): the game gets no answer from it
                    Activity.Register("ZalmeviaPay", a => { Took("zalmevia", "ZalmeviaPay " + Str(a[1]), false); return null; });
                    break;
            }
        }

        // ---------------------------------------------------------------- the channels' pay calls

        /// <summary>A pay method answering OnPayCallBack "true"/"false" on the channel's callback object.</summary>
        static void Pay(string method, string callback, Func<object[], Dictionary<string, string>> order)
        {
            Activity.Register(method, a =>
            {
                Dictionary<string, string> o = order(a);
                o["channel"] = SignIn.Channel;
                bool paid = s_Paid && Deliver(o);
                Took(SignIn.Channel, method + " " + Describe(o), paid);
                Activity.Record(method + " -> " + callback + ".OnPayCallBack " + (paid ? "true" : "false"));
                Activity.SendMessage(callback, "OnPayCallBack", paid ? "true" : "false");
                return null;
            });
        }

        /// <summary>MSDK (Midas): saveValue ingots to the zone "server_role"; unpaid is OnPayFailure, paid is the
        /// goods distributed (OnDistributeGoodsFinish with the pay result).</summary>
        static object MsdkPay(string method, object[] a)
        {
            string[] zone = Str(a[5]).Split('_');
            Dictionary<string, string> o = Order(acer: a[4], sid: zone[0], role: zone.Length > 1 ? zone[1] : "");
            o["channel"] = "msdk";
            o["open_id"] = Str(a[0]);
            bool paid = s_Paid && Deliver(o);
            Took("msdk", method + " " + Describe(o), paid);
            if (!paid)
            {
                Activity.Record(method + " -> MSDKCallback.OnPayFailure");
                Activity.SendMessage("MSDKCallback", "OnPayFailure", "the player did not pay");
                return null;
            }
            string result = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "extendInfo", "" }, { "payChannel", method == "WXPay" ? 2 : 1 }, { "payReserve1", "" }, { "payReserve2", "" },
                { "payReserve3", "" }, { "payState", 0 }, { "realSaveNum", int.Parse(o["acer"]) }, { "resultCode", 0 },
                { "resultInerCode", 0 }, { "resultMsg", "" },
            });
            Activity.Record(method + " -> MSDKCallback.OnDistributeGoodsFinish " + result);
            Activity.SendMessage("MSDKCallback", "OnDistributeGoodsFinish", result);
            return null;
        }

        /// <summary>MSDK's QQ membership (open or renew): paid, the platform knows the account as a member
        /// (the pay page hears of it) and answers OnOpenServiceSuccess; unpaid is OnOpenServicePayFailure.</summary>
        static object MsdkOpenService(object[] a)
        {
            Dictionary<string, string> o = new Dictionary<string, string>
            {
                { "channel", "msdk" }, { "open_id", Str(a[0]) }, { "service", (bool)a[6] ? "qq_svip" : "qq_vip" },
            };
            bool paid = s_Paid && Deliver(o);
            Took("msdk", "QQOpenService " + Describe(o), paid);
            string answer = paid ? "OnOpenServiceSuccess" : "OnOpenServicePayFailure";
            Activity.Record("QQOpenService -> MSDKCallback." + answer);
            Activity.SendMessage("MSDKCallback", answer, paid ? o["service"] : "the player did not pay");
            return null;
        }

        // ---------------------------------------------------------------- the SDK's server

        /// <summary>The SDK's server reports a payment to the game's pay page; true when the page took it.</summary>
        static bool Deliver(Dictionary<string, string> order)
        {
            string url = order.ContainsKey("url") && !string.IsNullOrEmpty(order["url"]) ? order["url"] : Activity.Setting("pay_notify_url", "");
            order.Remove("url");
            if (string.IsNullOrEmpty(url))
            {
                Activity.Record("billing: no pay page to report the payment to");
                return false;
            }
            List<string> query = new List<string>();
            foreach (KeyValuePair<string, string> p in order)
                query.Add(Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? ""));
            string full = url + (url.Contains("?") ? "&" : "?") + string.Join("&", query);
            try
            {
                using (HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = http.GetAsync(full).Result;
                    string body = response.Content.ReadAsStringAsync().Result;
                    Activity.Record("billing: pay page " + full + " -> " + (int)response.StatusCode + " " + body);
                    return response.IsSuccessStatusCode && body.Trim() == "ok";
                }
            }
            catch (Exception e)
            {
                Activity.Record("billing: pay page " + full + " failed: " + (e.InnerException ?? e).Message);
                return false;
            }
        }

        // ---------------------------------------------------------------- helpers

        static Dictionary<string, string> Order(object sid = null, object role = null, object name = null, object acer = null,
            object product = null, string price = null, object url = null)
        {
            Dictionary<string, string> o = new Dictionary<string, string>();
            if (sid != null) o["sid"] = Str(sid);
            if (role != null) o["role"] = Str(role);
            if (name != null) o["name"] = Str(name);
            if (acer != null) o["acer"] = Str(acer);
            if (product != null) o["product"] = Str(product);
            if (price != null) o["price"] = price;
            if (url != null) o["url"] = Str(url);
            return o;
        }

        static string Str(object o) { return Convert.ToString(o, System.Globalization.CultureInfo.InvariantCulture) ?? ""; }

        /// <summary>A price given in fen (cents), as yuan.</summary>
        static string Fen(object o)
        {
            double fen;
            return double.TryParse(Str(o), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out fen)
                ? (fen / 100).ToString(System.Globalization.CultureInfo.InvariantCulture) : Str(o);
        }

        static string Yuan(object o) { return Str(o); }

        static string Describe(Dictionary<string, string> o)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, string> p in o) parts.Add(p.Key + "=" + p.Value);
            return string.Join(" ", parts);
        }

        static void Took(string channel, string what, bool paid)
        {
            lock (Payments) Payments.Add(channel + " " + what + (paid ? " paid" : " unpaid"));
        }
    }
}
