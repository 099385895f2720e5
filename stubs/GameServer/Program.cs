// Plain stand-in for the game's server: answers the four addresses that the game scripts call
// (LoadGame, CouponCheck, FileIOMgr, CashShopMgr) on 127.0.0.1:PORT.
// Usage: dotnet run --project stubs/GameServer -- PORT [DATA_FOLDER]
// Read beside the program (data/ in its output folder, copied from stubs/GameServer/data/), unless
// the data folder holds its own copy: Version_ProjectGM.json, coupons.txt ("CODE DIAMONDS" lines).
// Written to the data folder (default ./server-data): used-coupons.txt, user_<UserID>.txt
// (line 1 TimeData, line 2 SaveData), purchases.txt (one tab-separated record a line).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

static class Program
{
    static string s_strDataDir;

    static int Main(string[] args)
    {
        if (args.Length < 1 || !int.TryParse(args[0], out int iPort))
        {
            Console.Error.WriteLine("usage: GameServer PORT [DATA_FOLDER]");
            return 1;
        }
        s_strDataDir = Path.GetFullPath(args.Length > 1 ? args[1] : "server-data");
        Directory.CreateDirectory(s_strDataDir);

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
        listener.Start();
        Console.WriteLine("GameServer on http://127.0.0.1:" + iPort + "/, data in " + s_strDataDir);

        while (true)
        {
            HttpListenerContext ctx = listener.GetContext();
            int iStatus = 200;
            string strAnswer;
            try
            {
                strAnswer = Answer(ctx.Request, ref iStatus);
            }
            catch (Exception e)
            {
                iStatus = 500;
                strAnswer = e.Message;
            }
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " -> " + iStatus + " " + strAnswer.Trim());
            byte[] body = Encoding.UTF8.GetBytes(strAnswer);
            ctx.Response.StatusCode = iStatus;
            ctx.Response.ContentType = "text/plain; charset=utf-8";
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }
    }

    static string Answer(HttpListenerRequest req, ref int iStatus)
    {
        string strPath = req.Url.AbsolutePath;
        if (strPath == "/Version_ProjectGM.json" && req.HttpMethod == "GET")
            return File.ReadAllText(Beside("Version_ProjectGM.json"));

        Dictionary<string, string> form = ReadForm(req);
        switch (strPath)
        {
            case "/ProjectGMCouponCheckTest.php":
                return Coupon(Field(form, "Coupon").Trim());

            case "/DataServer.php":
                string strFile = Path.Combine(s_strDataDir, "user_" + SafeName(Field(form, "UserID")) + ".txt");
                if (Field(form, "DataType") == "Save")
                {
                    File.WriteAllText(strFile, OneLine(Field(form, "TimeData")) + "\n" + OneLine(Field(form, "SaveData")) + "\n");
                    return "OK";
                }
                if (Field(form, "DataType") == "Load" && File.Exists(strFile))
                {
                    string[] lines = File.ReadAllLines(strFile);
                    return lines[0] + lines[1] + "EOF";
                }
                return "NoData";

            case "/PurchaseDataServer.php":
                File.AppendAllText(Path.Combine(s_strDataDir, "purchases.txt"),
                    DateTime.Now.ToString("s") + "\t" + OneLine(Field(form, "UserID")) + "\t" +
                    OneLine(Field(form, "UserName")) + "\t" + OneLine(Field(form, "PurchaseData")) + "\n");
                return "OK";
        }
        iStatus = 404;
        return "Not Found";
    }

    // A listed coupon pays its diamonds once; anything else (or a used one) is NoData.
    static string Coupon(string strCode)
    {
        string strUsed = Path.Combine(s_strDataDir, "used-coupons.txt");
        if (strCode.Length == 0 || (File.Exists(strUsed) && Array.IndexOf(File.ReadAllLines(strUsed), strCode) >= 0))
            return "NoData";
        foreach (string strLine in File.ReadAllLines(Beside("coupons.txt")))
        {
            string[] parts = strLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 2 && !parts[0].StartsWith("#") && parts[0] == strCode && int.TryParse(parts[1], out int iDiamond))
            {
                File.AppendAllText(strUsed, strCode + "\n");
                return iDiamond.ToString();
            }
        }
        return "NoData";
    }

    static Dictionary<string, string> ReadForm(HttpListenerRequest req)
    {
        Dictionary<string, string> form = new Dictionary<string, string>();
        if (!req.HasEntityBody)
            return form;
        string strBody;
        using (StreamReader reader = new StreamReader(req.InputStream, Encoding.UTF8))
            strBody = reader.ReadToEnd();
        foreach (string strPair in strBody.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int iEq = strPair.IndexOf('=');
            string strKey = WebUtility.UrlDecode(iEq < 0 ? strPair : strPair.Substring(0, iEq));
            form[strKey] = iEq < 0 ? string.Empty : WebUtility.UrlDecode(strPair.Substring(iEq + 1));
        }
        return form;
    }

    static string Field(Dictionary<string, string> form, string strKey)
    {
        return form.TryGetValue(strKey, out string strValue) ? strValue : string.Empty;
    }

    // The data folder's own copy wins, else the one shipped beside the program.
    static string Beside(string strName)
    {
        string strOwn = Path.Combine(s_strDataDir, strName);
        return File.Exists(strOwn) ? strOwn : Path.Combine(AppContext.BaseDirectory, "data", strName);
    }

    static string SafeName(string strId)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in strId)
            sb.Append(char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_' ? c : '_');
        return sb.ToString();
    }

    static string OneLine(string str)
    {
        return str.Replace('\r', ' ').Replace('\n', ' ');
    }
}
