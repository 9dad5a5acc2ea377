// Small replacement for OpenccNetLib.Opencc (package OpenccNetLib, not served here); not the real
// library. Converts Simplified Chinese to common Traditional forms ("s2t", the one configuration
// the app uses) with a limited table written for this project: about 540 frequent characters
// and a few phrases whose characters convert differently together. Characters outside the table
// are left as they are.
using System.Text;

namespace OpenccNetLib;

public class Opencc
{
    // Pairs of simplified and traditional characters, separated by spaces.
    private const string CharPairs =
        "们們 这這 个個 来來 时時 说說 为為 国國 会會 对對 学學 发發 经經 过過 动動 后後 现現 还還 样樣 长長 开開 关關 问問 间間 见見 进進 种種 么麼 点點 从從 " +
        "实實 体體 机機 当當 两兩 应應 没沒 产產 电電 话話 业業 几幾 头頭 东東 车車 马馬 门門 书書 语語 写寫 读讀 听聽 买買 卖賣 钱錢 银銀 铁鐵 钟鐘 错錯 给給 " +
        "红紅 绿綠 蓝藍 黄黃 风風 飞飛 鸟鳥 鱼魚 龙龍 龟龜 贝貝 页頁 题題 颜顏 愿願 爱愛 欢歡 乐樂 让讓 认認 识識 记記 议議 论論 设設 计計 许許 试試 请請 谁誰 " +
        "谢謝 该該 调調 谈談 课課 员員 圆圓 园園 团團 围圍 图圖 场場 坏壞 块塊 报報 声聲 处處 备備 复復 够夠 师師 帅帥 归歸 录錄 华華 万萬 与與 专專 丰豐 临臨 " +
        "举舉 义義 乡鄉 乱亂 争爭 亚亞 亲親 亿億 仅僅 仓倉 众眾 优優 传傳 伤傷 伟偉 价價 余餘 侧側 债債 倾傾 儿兒 党黨 兰蘭 兴興 养養 内內 册冊 军軍 农農 冲衝 " +
        "决決 况況 冻凍 净淨 减減 凤鳳 凭憑 击擊 则則 刚剛 创創 删刪 别別 剂劑 剑劍 剧劇 劝勸 办辦 务務 劳勞 势勢 区區 医醫 协協 单單 卫衛 却卻 厂廠 历歷 压壓 " +
        "厅廳 县縣 参參 双雙 变變 叶葉 号號 叹嘆 吗嗎 启啟 呜嗚 响響 唤喚 圣聖 坚堅 执執 扩擴 扫掃 扬揚 扰擾 抢搶 护護 担擔 拟擬 拥擁 择擇 挂掛 挡擋 挥揮 损損 " +
        "换換 据據 摄攝 摆擺 摇搖 敌敵 数數 断斷 无無 旧舊 显顯 晓曉 暂暫 术術 杀殺 杂雜 权權 条條 杨楊 极極 构構 枪槍 标標 树樹 桥橋 检檢 楼樓 欧歐 岁歲 毕畢 " +
        "气氣 汇匯 汉漢 汤湯 沟溝 泪淚 泽澤 洁潔 浅淺 济濟 测測 浓濃 涂塗 润潤 涨漲 渐漸 温溫 湾灣 湿濕 满滿 滚滾 灭滅 灯燈 灵靈 灾災 炉爐 炼煉 烟煙 烦煩 烧燒 " +
        "热熱 爷爺 牵牽 犹猶 独獨 献獻 环環 画畫 畅暢 疗療 盐鹽 监監 盖蓋 盘盤 着著 矿礦 码碼 础礎 确確 礼禮 祸禍 离離 积積 称稱 稳穩 穷窮 竞競 笔筆 签簽 简簡 " +
        "类類 粮糧 紧緊 约約 级級 纪紀 纯純 纳納 纸紙 线線 练練 组組 细細 织織 终終 结結 绕繞 绘繪 络絡 绝絕 统統 继繼 绩績 续續 维維 综綜 缓緩 编編 缘緣 网網 " +
        "罗羅 罚罰 职職 联聯 肃肅 肤膚 胜勝 脑腦 脏髒 脚腳 脸臉 艺藝 节節 苏蘇 苹蘋 范範 荣榮 药藥 获獲 营營 虑慮 虫蟲 虽雖 补補 装裝 观觀 规規 视視 览覽 觉覺 " +
        "讨討 训訓 讯訊 讲講 证證 评評 诉訴 词詞 译譯 诗詩 诚誠 询詢 详詳 误誤 谋謀 谓謂 谱譜 负負 贡貢 财財 责責 贤賢 败敗 货貨 质質 贪貪 购購 贯貫 贴貼 贵貴 " +
        "费費 贺賀 资資 赏賞 赔賠 赖賴 赚賺 赛賽 赞贊 赠贈 赵趙 赶趕 趋趨 跃躍 践踐 踪蹤 轨軌 转轉 轮輪 软軟 轻輕 载載 较較 辅輔 辆輛 输輸 辞辭 边邊 达達 迁遷 " +
        "运運 远遠 违違 连連 迟遲 适適 选選 递遞 逻邏 遗遺 邮郵 邻鄰 郑鄭 释釋 针針 钢鋼 钥鑰 铃鈴 铜銅 铺鋪 链鏈 销銷 锁鎖 锅鍋 锋鋒 键鍵 镇鎮 镜鏡 闪閃 闭閉 " +
        "闲閒 闹鬧 闻聞 阅閱 队隊 阳陽 阴陰 阵陣 阶階 际際 陆陸 陈陳 险險 随隨 隐隱 难難 雾霧 静靜 韩韓 顶頂 项項 顺順 须須 顾顧 顿頓 预預 领領 频頻 额額 饭飯 " +
        "饮飲 饰飾 饱飽 饼餅 馆館 驱驅 驶駛 驾駕 验驗 骂罵 骑騎 鲜鮮 鸡雞 鸭鴨 麦麥 齐齊 齿齒 云雲 于於 尽盡 并並 总總 态態 怀懷 忆憶 恼惱 悬懸 惊驚 惯慣 愤憤 " +
        "战戰 户戶 扑撲 亏虧 仪儀 伞傘 佣傭 侦偵 俩倆 鉴鑑 层層 属屬 岛島 岭嶺 币幣 帐帳 带帶 帮幫 广廣 庄莊 庆慶 库庫 废廢 异異 弃棄 张張 弹彈 强強 彻徹 径徑 " +
        "忧憂 ";

    // Phrases matched before single characters (longest first).
    private static readonly Dictionary<string, string> Phrases = new()
    {
        ["头发"] = "頭髮", ["理发"] = "理髮", ["发型"] = "髮型", ["皇后"] = "皇后",
        ["复杂"] = "複雜", ["重复"] = "重複", ["复制"] = "複製", ["复习"] = "複習",
        ["日历"] = "日曆", ["干净"] = "乾淨", ["干部"] = "幹部", ["面条"] = "麵條",
        ["这里"] = "這裡", ["那里"] = "那裡", ["哪里"] = "哪裡", ["里面"] = "裡面",
    };

    private static readonly Dictionary<char, char> Chars = BuildChars();
    private static readonly int MaxPhraseLength = Phrases.Keys.Max(k => k.Length);

    private static readonly Dictionary<char, char> Punctuation = new()
    {
        ['“'] = '「', ['”'] = '」', ['‘'] = '『', ['’'] = '』',
    };

    private readonly bool _punctuation;

    /// <param name="config">The conversion; only "s2t" (Simplified to Traditional) is available.</param>
    /// <param name="punctuation">Also turn curly quotes into corner brackets.</param>
    public Opencc(string config = "s2t", bool punctuation = false)
    {
        // Any configuration other than s2t (case ignored) throws here, unlike OpenccNetLib, which
        // also offers others such as t2s, s2tw and s2hk.
        if (!string.Equals(config, "s2t", StringComparison.OrdinalIgnoreCase))
            throw new ArgumentException($"Conversion '{config}' is not available; only 's2t' is.", nameof(config));
        Config = "s2t";
        _punctuation = punctuation;
    }

    public string Config { get; }

    public string Convert(string inputText) => Convert(inputText, _punctuation);

    public string Convert(string inputText, bool punctuation)
    {
        if (string.IsNullOrEmpty(inputText)) return inputText;
        var sb = new StringBuilder(inputText.Length);
        int i = 0;
        while (i < inputText.Length)
        {
            bool matched = false;
            for (int len = Math.Min(MaxPhraseLength, inputText.Length - i); len >= 2 && !matched; len--)
            {
                if (Phrases.TryGetValue(inputText.Substring(i, len), out var phrase))
                {
                    sb.Append(phrase);
                    i += len;
                    matched = true;
                }
            }
            if (matched) continue;
            char c = inputText[i++];
            if (Chars.TryGetValue(c, out char t)) sb.Append(t);
            else if (punctuation && Punctuation.TryGetValue(c, out char p)) sb.Append(p);
            else sb.Append(c);
        }
        return sb.ToString();
    }

    private static Dictionary<char, char> BuildChars()
    {
        var map = new Dictionary<char, char>();
        foreach (var pair in CharPairs.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            map[pair[0]] = pair[1];
        return map;
    }
}
