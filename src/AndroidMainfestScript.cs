/*
 * Edits the Android manifest and ProjectSettings.asset in place by replacing text line by line,
 * using values copied from AndroidMainfestConfig when the lazily created singleton is built.
 * init_pkg_value fills manifest attributes and the orientation; init_pkg_value1 fills the company,
 * product and package names and resets the version fields. Each edit reads the whole file,
 * rewrites the matching lines and writes every line back. A missing file is skipped without
 * notice.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text.RegularExpressions;

public class AndroidMainfestScript
{
    /// <summary>
    /// Copied once at construction, so later changes to the config statics do not reach the
    /// singleton.
    /// </summary>
    public bool islandscape = AndroidMainfestConfig.islandscape;

    public string companeName = AndroidMainfestConfig.companeName;
    public string productName = AndroidMainfestConfig.productName;
    public string packageName = AndroidMainfestConfig.packageName;
    public string umentKey = AndroidMainfestConfig.umentKey;

    public string chinese_productName = AndroidMainfestConfig.chinese_productName;
    public string chinese_packageName = AndroidMainfestConfig.chinese_packageName;
    public string chinese_umentKey = AndroidMainfestConfig.chinese_umentKey;
    /**三级壁垒防止意外修改*/
    private string fpath = Environment.CurrentDirectory + "\\Assets\\Plugins\\Android\\AndroidManifest.xml";
    private string fpath1 = Environment.CurrentDirectory + "\\ProjectSettings\\ProjectSettings.asset";

    private static AndroidMainfestScript _instance;
    public static AndroidMainfestScript getInstance()
    {
        if (_instance == null)
        {
            _instance = new AndroidMainfestScript();
        }
        return _instance;
    }
    public void Start()
    {
    }
    /// <summary>
    /// The parameters hide the same-named fields. On each line that contains the key, the first
    /// quoted value after it is replaced. Example: android:name="Package_Name" android:value="old"
    /// becomes android:value="com.a.b".
    /// </summary>
    public void init_pkg_value(string packageName, string umentKey)
    {

        ReplaceValue(fpath, "Package_Name", "android:value=\"", "\"", packageName);
        ReplaceValue(fpath, "UMENG_APPKEY", "android:value=\"", "\"", umentKey);
        if (islandscape)
        {
            // The first quoted text after android:screenOrientation on each matching line becomes
            // the orientation.
            ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "landscape");
        }
        else
        {
            ReplaceValue(fpath, "android:screenOrientation", "\"", "\"", "portrait");
        }

    }
    /// <summary>
    /// 项目设置相关
    /// </summary>
    /// <param name="gamename"></param>
    /// <param name="company"></param>
    /// <param name="pacakagename"></param>

    public void init_pkg_value1(string gamename, string company, string pacakagename)
    {

        ReplaceValue1(fpath1, "companyName", ": ", company);//公司名
        ReplaceValue1(fpath1, "productName", ": ", gamename);//游戏名字
        ReplaceValue1(fpath1, "    Android:", ": ", pacakagename);//包名
        ReplaceValue1(fpath1, "bundleVersion", ": ", "1.0");//版本号
        ReplaceValue1(fpath1, "AndroidBundleVersionCode", ": ", "1");//版本号
    }
    /// <summary>
    /// 替换安卓mainfestt
    /// </summary>
    /// <param name="fpath"></param>
    /// <param name="bjStr"></param>
    /// <param name="bfStr"></param>
    /// <param name="afStr"></param>
    /// <param name="rpconent"></param>
    public void ReplaceValue(string fpath, string bjStr, string bfStr, string afStr, string rpconent)
    {
        MonoBehaviour.print(rpconent);
        if (File.Exists(fpath))
        {
            string[] lines = File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains(bjStr))
                {
                    lines[i] = replace(lines[i], bjStr, bfStr, afStr, rpconent);
                }
            }
            File.WriteAllLines(fpath, lines);
        }
    }
    /// <summary>
    /// 替换项目设置
    /// </summary>
    /// <param name="fpath"></param>
    /// <param name="bjStr"></param>
    /// <param name="fgf"></param>
    /// <param name="rpconent"></param>
    public void ReplaceValue1(string fpath, string bjStr, string fgf, string rpconent)
    {
        MonoBehaviour.print(rpconent);
        string mxx = string.Empty;
        if (File.Exists(fpath))
        {
            string[] lines = File.ReadAllLines(fpath);
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].Contains(bjStr))
                {
                    string[] s = Regex.Split(lines[i], fgf, RegexOptions.IgnoreCase);
                    if (s.Length > 1)
                    {
                        // The indented Android key is edited only when the line before it mentions
                        // applicationIdentifier; other Android: lines stay untouched.
                        if (s[0].Equals("    Android") && mxx.Contains("applicationIdentifier"))
                        {
                            lines[i] = lines[i].Replace(s[1], rpconent);
                        }
                        else if (bjStr != "    Android:")
                        {
                            lines[i] = lines[i].Replace(s[1], rpconent);
                        }
                    }
                }
                // Set after any edit, so on the next pass it holds the previous line, possibly
                // already rewritten.
                mxx = lines[i];
            }
            File.WriteAllLines(fpath, lines);
        }
    }
    /// <summary>
    /// 文字替换的核心逻辑
    /// </summary>
    /// <param name="totalStr"></param>
    /// <param name="bjStr"></param>
    /// <param name="bfStr"></param>
    /// <param name="afStr"></param>
    /// <param name="rpconent"></param>
    /// <returns></returns>
    public string replace(string totalStr, string bjStr, string bfStr, string afStr, string rpconent)
    {
        int bjIndex = totalStr.IndexOf(bjStr);
        string before1 = totalStr.Substring(0, bjIndex);
        string after1 = totalStr.Substring(bjIndex, totalStr.Length - bjIndex);
        int bfIndex = after1.IndexOf(bfStr);
        string before2 = after1.Substring(0, bfIndex + bfStr.Length);
        string after2 = after1.Substring(bfIndex + bfStr.Length, after1.Length - (bfIndex + bfStr.Length));
        int afIndex = after2.IndexOf(afStr);
        string before3 = after2.Substring(0, afIndex); before3 = rpconent;
        string after3 = after2.Substring(afIndex, after2.Length - afIndex);
        string afterTotalStr = before1 + before2 + before3 + after3;
        return afterTotalStr;
    }
};
