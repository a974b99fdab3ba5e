using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shop rows whose cost is already split into costItem and costValue, so unlike SEHShopItemData
/// there is no '|' parsing or caching here.
/// </summary>
public class Shopdata : ConfigDataT<Shopdata>
{
    /// <summary>
    /// fileName is initialised from this path, so both always name the same file.
    /// </summary>
    private const string CONFIG_PATH = "Data/XML/Shopdata";
    public static readonly string fileName = CONFIG_PATH;

    /// <summary>
    /// ID
    /// </summary>
    public int id { set; get; }

    /// <summary>
    /// Merchandise classification<br />
    /// 1. 钻石兑金币红点道具/套装/任务 显示等级图标<br />
    /// 2. 金币兑钻石礼物盒绿点任务 显示等级图标<br />
    /// 3. 充值钻石兑换<br />
    /// 4. VIP长短期 若已有VIP卡则会展示其中最高特权与提示弹框<br />
    /// 5. 特价礼包 同VIP 如果是赠送道具 显示免费提示等级图标<br />
    /// 其余type type按照type=2处理
    /// </summary>
    public int type { set; get; }

    /// <summary>
    /// 是否可溢出<br />
    /// 为1的则是可以溢出<br />
    /// 为0的则是不可溢出<br />
    /// 如果是不可溢出的时候弹出面板则不点击外面会退出面板<br />
    /// </summary>
    public bool spill { set; get; }

    /// <summary>
    /// 是否当前列表中隐藏<br />
    /// 如果是1的话则不会在ShopBox:BoxIItemsList中显示(支持动态属性添加)
    /// </summary>
    public bool hide { set; get; }

    /// <summary>
    /// 是否挂机<br />
    /// 如果是true则单机推送时会导入此数据status:2
    /// </summary>
    public bool HangHarm { set; get; }

    /// <summary>
    /// 获得道具<br />
    /// 获得的道具id和道具数量(支持动态属性添加)
    /// </summary>
    public Dictionary<int, int> getItem { set; get; }

    /// <summary>
    /// 消费道具<br />
    /// 0.消费金币<br />
    /// 1.消费钻石<br />
    /// 2.点击购买消费ID对应的道具数量的值<br />
    /// 3.点击关闭则消费ID对应的道具数量的值<br />
    /// 7504-魅力值<br />
    /// 4---真实金额
    /// </summary>
    public int costItem { set; get; }

    /// <summary>
    /// 消费数量
    /// </summary>
    public float costValue { set; get; }

    /// <summary>
    /// 表现ID<br />
    /// 需要导入商品表现和细节表现的ID(商品表现ID)
    /// </summary>
    public int artId { set; get; }

    /// <summary>
    /// 礼物标题<br />
    /// 礼物标题(支持动态属性添加)
    /// </summary>
    public int giftTitleId { set; get; }

    /// <summary>
    /// 周几刷新<br />
    /// 如果是-1则为其他周几刷新
    /// </summary>
    public int baseMapId { set; get; }

    /// <summary>
    /// 表现未购买时灰态提示<br />
    /// 不可购买时的灰态按钮提示文本文字(支持动态属性添加)
    /// </summary>
    public int costHintId { set; get; }

    /// <summary>
    /// 渠道0.全渠道 1:华为 2:联想 3:acer4:andriod5:谷歌6:Paypal7:IOS8:移动ＭＭ号码
    /// </summary>
    public int channelID { set; get; }

    /// <summary>
    /// 渠道<br />
    /// channeIID为1的渠道号<br />
    /// 分计费点 尾号/// 1-16830152#1#16830204#10#16{1(判断的渠道ID为1):16830152}, {0:16830204}{0:16830139}#29#320830142#10#16{1:8830152}{0:8830204}#39#64(text)<br />
    /// 通用点 脚本配置上传渠道ID<br />
    /// 渠道1#1#iphone8#0#iphone98#3#ipadair
    /// </summary>
    public int channelInfo { set; get; }

    /// <summary>
    /// 介绍界面图片<br />
    /// 如果为0则不显示介绍界面 如果不为0则跟UI上XX是UI操作的XX-img是拼取后的XX图片 打开介绍界面<br />
    /// 礼包XX介绍图标(支持动态显示图片):xx-img;
    /// </summary>
    public int searchID { set; get; }

    /// <summary>
    /// 首冲描述<br />
    /// 0为ICON icon及描述1.首冲 2.累计
    /// </summary>
    public int iconFirstID { set; get; }

    /// <summary>
    /// 广告隐藏<br />
    /// 是否广告期间隐藏
    /// </summary>
    public int adInfo { set; get; }
}
