/*
 * Keeps one product's attributes in private fields exposed as properties, and copies them to and
 * from the YX_Product table and the auction table yx_buyproduct using the connection and helper
 * calls inherited from YX_sql. Writes start from the current field values: Add_Praduct and
 * Add_BuyProduct insert a row, while Edit_Pro and Edit_BuyPro overwrite the row whose YX_ID they
 * receive. SelectPro and SelectBuyPro run a stored procedure for one id and copy that row's
 * columns back into the same fields, so a change is made by selecting, setting properties, then
 * editing on one instance. The insert, select, edit and delete methods each call the inherited
 * Close() in a finally block, whether the statement worked or threw. The other methods count
 * products in a shop class, compute seconds left before a listing expires, and settle finished
 * auctions one product at a time.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
namespace DrabeTra
{
    public class SolsaLio_Product : YX_sql
    {
        public SolsaLio_Product()
        {

        }
        /// <summary>
        /// Counters, flags and codes held as int. SelectPro reads YX_Class, YX_Sm, YX_TPrice,
        /// YX_Tj, YX_YnBs and YX_sptj back with Convert.ToInt16, so their stored values must fit
        /// -32768..32767 or loading throws an OverflowException.
        /// </summary>
        int YX_Class, YX_Sm, YX_TPrice, YX_Tj, YX_YnBs, YX_YnNum, YX_StarNum, YX_sptj;
        /// <summary>
        /// YX_Display and YX_ZT1 to YX_ZT4 are also loaded with Convert.ToInt16, so the same
        /// -32768..32767 range applies to them. Edit_Pro sends these and YX_Veri as SmallInt
        /// parameters as well.
        /// </summary>
        int YX_Display, YX_KcNum, YX_ZT1, YX_ZT2, YX_ZT3, YX_ZT4, YX_Veri, YX_ViewNum;
        /// <summary>
        /// These are sent as SQL float, except YX_ProWeight. Both the insert and the edit declare
        /// its parameter as an integer type, and SelectPro reads it back with Convert.ToInt32, so
        /// only a whole-number weight survives a load.
        /// </summary>
        double YX_ProPrice, YX_ProWeight, YX_JF;
        int yx_openstart;
        /// <summary>
        /// 启用开始时间
        /// </summary>
        public int YXOpenstart
        {
            set { yx_openstart = value; }
            get { return yx_openstart; }
        }
        /// <summary>
        /// Text fields start as empty strings rather than null, so an instance that never had them
        /// set still gives each parameter a value. The declared parameter sizes (10, 50, 100 or
        /// Text) limit how much of each string is sent.
        /// </summary>
        string YX_ProductName = "", YX_BMa = "", YX_KeysWords = "", YX_Product_Type = "", YX_ProDw = "", YX_Spic = "", YX_Bpic = "", YX_ProCon = "", YX_ProXXCon = "";
        public string zdname1 = "", zdname2 = "", zdname3 = "", zdname4 = "", zdname5 = "", zdname6 = "", zdname7 = "", zdname8 = "", zdname9 = "", zdname10 = "";
        public string zdvalue1 = "", zdvalue2 = "", zdvalue3 = "", zdvalue4 = "", zdvalue5 = "", zdvalue6 = "", zdvalue7 = "", zdvalue8 = "", zdvalue9 = "", zdvalue10 = "";
        /// <summary>
        /// Public field that is also reachable through the YX_addsj property. Both Select methods
        /// fill it with the ToString text of the yx_addtime column, so its format follows the
        /// current culture.
        /// </summary>
        public string addsj = "";
        /// <summary>
        /// Set to the moment the object is constructed. Neither Select method loads it, so an
        /// insert or edit writes that construction time unless YXAddTime is assigned first.
        /// </summary>
        DateTime YX_AddTime = DateTime.Now;
        string YX_ProDZ = "", YX_ProCD = "", YX_ProYear = "", YX_ProGG = "", YX_ProJD = "", YX_ProShop = "", YX_PinPai = "", YX_Prosxid = "";
        /// <summary>
        /// Goes to column yx_comity. Only Add_Praduct writes it and only SelectPro reads it;
        /// Edit_Pro leaves the stored value unchanged.
        /// </summary>
        string comity = "";
        /// <summary>
        /// 商家设置 默认 1为可以 0为不行
        /// </summary>
        private int YX_Proyfdyf = 1;
        /// <summary>
        /// Several of these differ from their column names: YX_cSendType is stored in YX_jyfs,
        /// YX_Progmcountm in YX_gmcount, YX_sj in YX_zt and YX_ProSHopclass in YX_shopclassid. A
        /// rename must follow the SQL strings rather than the field names.
        /// </summary>
        private int YX_proskin, YX_Proyxq, YX_Prosf, YX_Procs, YX_Proyb, YX_Probx, YX_Prohp, YX_ProSHopclass, YX_Progmcountm, YX_cSendType, YX_sj, YX_Progmfs;
        double YX_Propy, YX_Prokd, YX_Projjpd, YX_EMS;
        /// <summary>
        /// SelectPro loads this from YX_XSNum, but neither insert nor edit sends it, so changing it
        /// here does not reach the table.
        /// </summary>
        private int YX_XSNum;
        /// <summary>
        /// 商品审批号
        /// </summary>
        public string YXProsxid
        {
            set { YX_Prosxid = value; }
            get { return YX_Prosxid; }
        }
        /// <summary>
        /// Stored in column yx_num. It is written only by Add_Praduct and read back only by
        /// SelectPro; Edit_Pro does not include it.
        /// </summary>
        private int num;
        /// <summary>
        /// 商品竞拍数量
        /// </summary>
        public int yx_num
        {
            set { num = value; }
            get { return num; }
        }
        /// <summary>
        /// 商品更新补漏时间
        /// </summary>
        public string YX_addsj
        {
            // The setter writes the public field addsj, so the property and the field always hold
            // the same string.
            set { addsj = value; }
            get { return addsj; }
        }
        /// <summary>
        /// 产品所在商家
        /// </summary>
        public int YXUserid
        {
            // Backing field YX_userid is declared a few members below. It is written to the
            // YX_userid column of both tables on insert and edit.
            set { YX_userid = value; }
            get { return YX_userid; }
        }
        /// <summary>
        /// 是否过期 1为过期 0为还没有过期
        /// </summary>
        public int YXProyxq
        {
            // Stored in column yx_proyxq on both tables and reloaded by both Select methods.
            set { YX_Proyxq = value; }
            get { return YX_Proyxq; }
        }
        private int YX_userid;
        /// <summary>
        /// 商品到达时间是否约定 0为没有 1为有
        /// </summary>
        public int YXproskin
        {
            set { YX_proskin = value; }
            get { return YX_proskin; }
        }
        /// <summary>
        /// 商品是否顺丰免运费 0为没有免运费 1为有免运费
        /// </summary>
        public int YXProsf
        {
            set { YX_Prosf = value; }
            get { return YX_Prosf; }
        }
        /// <summary>
        /// 商品是否圆通免运费 0为没有免运费 1为有免运费
        /// </summary>
        public int YXProcs
        {
            set { YX_Procs = value; }
            get { return YX_Procs; }
        }
        /// <summary>
        /// 商品是否包邮 0为不包邮 1为包邮
        /// </summary>
        public int YXProyb
        {
            set { YX_Proyb = value; }
            get { return YX_Proyb; }
        }
        /// <summary>
        /// 商品是否保险 0为不保险 1为保险
        /// </summary>
        public int YXProbx
        {
            set { YX_Probx = value; }
            get { return YX_Probx; }
        }
        /// <summary>
        /// 商品是否上门付款 0为不上门 1为上门
        /// </summary>
        public int YXProhp
        {
            set { YX_Prohp = value; }
            get { return YX_Prohp; }
        }
        /// <summary>
        /// 商品推荐级别 0为不推荐
        /// </summary>
        public int YXsptj
        {
            // SelectPro reads this from YX_sptj text, but neither insert nor edit sends it, so it
            // only flows out of the table.
            set { YX_sptj = value; }
            get { return YX_sptj; }
        }
        /// <summary>
        /// 商品所有商家类表
        /// </summary>
        public int YXProSHopclass
        {
            set { YX_ProSHopclass = value; }
            get { return YX_ProSHopclass; }
        }
        /// <summary>
        /// 商品商家设置免运会员优惠 0为没有优惠 1为有优惠
        /// </summary>
        public int YXProyfdyf
        {
            set { YX_Proyfdyf = value; }
            get { return YX_Proyfdyf; }
        }
        /// <summary>
        /// 起购数量
        /// </summary>
        public int YXProgmcount
        {
            // The backing field name ends in m, and the column is YX_gmcount in both the insert
            // and the update.
            set { YX_Progmcountm = value; }
            get { return YX_Progmcountm; }
        }
        /// <summary>
        /// 起购方式
        /// </summary>
        public int YXProgmfs
        {
            set { YX_Progmfs = value; }
            get { return YX_Progmfs; }
        }
        /// <summary>
        /// 商品物流方式
        /// </summary>
        public int YXProjyfs
        {
            // Stored in column YX_jyfs. Only YX_Product uses it; the auction-table methods do not
            // send it.
            set { YX_cSendType = value; }
            get { return YX_cSendType; }
        }
        /// <summary>
        /// 商品是否上架 1 为上架 0为没上架
        /// </summary>
        public int YXsj
        {
            // Stored in column YX_zt. SelectPro parses it leniently, giving 0 when the value is
            // not a number, while SelectBuyPro uses strict Convert.ToInt32, which throws on NULL.
            set { YX_sj = value; }
            get { return YX_sj; }
        }
        /// <summary>
        /// 普通快递邮费
        /// </summary>
        public double YXPropy
        {
            set { YX_Propy = value; }
            get { return YX_Propy; }
        }
        /// <summary>
        /// 商品EMS
        /// </summary>
        public double YXProkd
        {
            set { YX_Prokd = value; }
            get { return YX_Prokd; }
        }
        /// <summary>
        /// 普通快递免运费
        /// </summary>
        public double YXEMS
        {
            set { YX_EMS = value; }
            get { return YX_EMS; }
        }
        /// <summary>
        /// 经济快递
        /// </summary>
        public double YXProjjpd
        {
            set { YX_Projjpd = value; }
            get { return YX_Projjpd; }
        }
        /// <summary>
        /// 商品销售数量 
        /// </summary>
        public int YXXSNum
        {
            set { YX_XSNum = value; }
            get { return YX_XSNum; }
        }
        /// <summary>
        /// 是否显示 1为显示 0 为不显示
        /// </summary>
        public int YXDisplay
        {
            set { YX_Display = value; }
            get { return YX_Display; }
        }
        /// <summary>
        /// 商品品牌
        /// </summary>
        public int YXVeri
        {
            // Write-only property: the value reaches the YX_Veri column on insert and edit, but
            // neither Select method loads it back.
            set { YX_Veri = value; }
        }
        /// <summary>
        /// 品牌类型
        /// </summary>
        public String YXPinPai
        {
            set { YX_PinPai = value; }
            get { return YX_PinPai; }
        }
        /// <summary>
        /// 标识4 1为本工作室属性
        /// </summary>
        public int YXZT4
        {
            set { YX_ZT4 = value; }
            get { return YX_ZT4; }
        }
        /// <summary>
        /// 标识3 1为本工作室属性
        /// </summary>
        public int YXZT3
        {
            set { YX_ZT3 = value; }
            get { return YX_ZT3; }
        }
        /// <summary>
        /// 标识2 1为本工作室属性
        /// </summary>
        public int YXZT2
        {
            set { YX_ZT2 = value; }
            get { return YX_ZT2; }
        }
        /// <summary>
        /// 标识1 1为本工作室属性
        /// </summary>
        public int YXZT1
        {
            set { YX_ZT1 = value; }
            get { return YX_ZT1; }
        }
        public string YXProJD
        {
            set { YX_ProJD = value; }
            get { return YX_ProJD; }
        }
        /// <summary>
        /// 商品规格
        /// </summary>
        public string YXProShop
        {
            set { YX_ProShop = value; }
            get { return YX_ProShop; }
        }
        /// <summary>
        /// 产地
        /// </summary>
        public string YXProCD
        {
            set { YX_ProCD = value; }
            get { return YX_ProCD; }
        }
        /// <summary>
        /// 保质年限
        /// </summary>
        public string YXProYear
        {
            set { YX_ProYear = value; }
            get { return YX_ProYear; }
        }
        /// <summary>
        /// 质量等级
        /// </summary>
        public string YXProGG
        {
            set { YX_ProGG = value; }
            get { return YX_ProGG; }
        }
        /// <summary>
        /// 上架时间
        /// </summary>
        public DateTime YXAddTime
        {
            set { YX_AddTime = value; }
            get { return YX_AddTime; }
        }
        /// <summary>
        /// 新闻 简要内容
        /// </summary>
        public string YXProXXCon
        {
            set { YX_ProXXCon = value; }
            get { return YX_ProXXCon; }
        }
        /// <summary>
        /// 新闻内容
        /// </summary>
        public string YXProCon
        {
            set { YX_ProCon = value; }
            get { return YX_ProCon; }
        }
        /// <summary>
        /// 大图片
        /// </summary>
        public string YXBpic
        {
            set { YX_Bpic = value; }
            get { return YX_Bpic; }
        }
        /// <summary>
        /// 小图片
        /// </summary>
        public string YXSpic
        {
            set { YX_Spic = value; }
            get { return YX_Spic; }
        }
        /// <summary>
        /// 商品单位
        /// </summary>
        public string YXProDw
        {
            set { YX_ProDw = value; }
            get { return YX_ProDw; }
        }
        /// <summary>
        /// 产品类型
        /// </summary>
        public string YXProduct_Type
        {
            set { YX_Product_Type = value; }
            get { return YX_Product_Type; }
        }
        /// <summary>
        /// 关键字
        /// </summary>
        public string YXKeysWords
        {
            set { YX_KeysWords = value; }
            get { return YX_KeysWords; }
        }
        /// <summary>
        /// 类别编码
        /// </summary>
        public string YBMa
        {
            set { YX_BMa = value; }
            get { return YX_BMa; }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string YXProductName
        {
            set { YX_ProductName = value; }
            get { return YX_ProductName; }
        }
        /// <summary>
        /// 商品类别
        /// </summary>
        public int YXClass
        {
            set { YX_Class = value; }
            get { return YX_Class; }
        }
        /// <summary>
        /// 商品上免标识
        /// </summary>
        public int YXSm
        {
            set { YX_Sm = value; }
            get { return YX_Sm; }
        }
        /// <summary>
        /// 商品上架设置 0 为放入仓库 1为挂出去
        /// </summary>
        public int YXTPrice
        {
            set { YX_TPrice = value; }
            get { return YX_TPrice; }
        }
        /// <summary>
        /// 商品推荐
        /// </summary>
        public int YXTj
        {
            set { YX_Tj = value; }
            get { return YX_Tj; }
        }
        /// <summary>
        /// 商品重量
        /// </summary>
        public double YXProWeight
        {
            set { YX_ProWeight = value; }
            get { return YX_ProWeight; }
        }
        /// <summary>
        /// 商品一年订单
        /// </summary>
        public int YXYnDs
        {
            // The property name says Ds, while the backing field and column are YX_YnBs. Edit_Pro
            // sends it as SmallInt.
            set { YX_YnBs = value; }
            get { return YX_YnBs; }
        }
        /// <summary>
        /// 商品一年销售量
        /// </summary>
        public int YXYnNum
        {
            set { YX_YnNum = value; }
            get { return YX_YnNum; }
        }
        /// <summary>
        /// 商品收藏量
        /// </summary>
        public int YXStarNum
        {
            set { YX_StarNum = value; }
            get { return YX_StarNum; }
        }
        /// <summary>
        /// 商品库存
        /// </summary>
        public int YXKcNum
        {
            set { YX_KcNum = value; }
            get { return YX_KcNum; }
        }
        /// <summary>
        /// 商品浏览量
        /// </summary>
        public int YXViewNum
        {
            // Both Select methods load this from yx_viewnum. No insert or edit here writes it.
            set { YX_ViewNum = value; }
            get { return YX_ViewNum; }
        }
        /// <summary>
        /// 商品价格
        /// </summary>
        public double YXProPrice
        {
            set { YX_ProPrice = value; }
            get { return YX_ProPrice; }
        }
        /// <summary>
        /// 产地
        /// </summary>
        public string YXProDZ
        {
            set { YX_ProDZ = value; }
            get { return YX_ProDZ; }
        }
        /// <summary>
        /// 商品积分
        /// </summary>
        public double YXJF
        {
            // Backed by YX_JF and stored in column YX_JFNum, with parameter @YX_JFNum on insert
            // and edit.
            set { YX_JF = value; }
            get { return YX_JF; }
        }
        /// <summary>
        /// 评级
        /// </summary>
        public string comitys
        {
            // Backs the yx_comity column, with the same one-way limits noted on the comity field.
            set { comity = value; }
            get { return comity; }
        }
        #region 商品增删改查
        /// <summary>
        /// 添加产品
        /// </summary>
        public bool Add_Praduct()
        {
            // Builds a single parameterized INSERT covering every YX_Product column that this
            // class sends, using the current field values. It returns true only after
            // ExecuteNonQuery completes. Any failure is rethrown, so callers never receive false.
            try
            {
                StringBuilder StrSql = new StringBuilder();
                // The column list here and the values list below must stay in the same order and
                // have the same count. A column added to one Append needs its placeholder at the
                // matching position in the values part.
                StrSql.Append("insert into YX_Product (YX_Class,YX_ProductName,YX_BMa,YX_KeysWord,YX_Product_Type,YX_Sm,YX_TPrice,");
                StrSql.Append("YX_Tj,YX_Display,YX_Spic,YX_Bpic,YX_ProCon,YX_ProXXCon,YX_ProWeight,YX_ProDw,YX_YnBs,YX_YnNum,YX_StarNum,");
                StrSql.Append("YX_KcNum,YX_ProPrice,YX_AddTime,YX_ProDZ,YX_Veri,YX_JFNum,YX_ProCD,YX_ProYear,YX_ProGG,YX_ProJD,YX_ProShop,YX_ZT1,YX_ZT2,YX_ZT3,YX_ZT4,YX_PinPai,");
                StrSql.Append("YX_userid,YX_prosxid,YX_proskin,YX_proyxq,YX_sf,YX_cs,YX_hp,YX_yb,YX_bx,YX_shopclassid,");
                StrSql.Append("YX_jyfs,YX_yhdyf,YX_py,YX_kd,YX_EMS,YX_gmcount,YX_progmfs,YX_projjfd,YX_zt,yx_comity,yx_num)");
                // Placeholder names do not always match their columns. YX_KeysWord pairs with
                // @YX_KeysWords, YX_progmfs with @YX_gmfs, YX_projjfd with @YX_jjfd and yx_comity
                // with @comity, so keep them aligned by position.
                StrSql.Append("values (@YX_Class,@YX_ProductName,@YX_BMa,@YX_KeysWords,@YX_Product_Type,@YX_Sm,@YX_TPrice,");
                StrSql.Append("@YX_Tj,@YX_Display,@YX_Spic,@YX_Bpic,@YX_ProCon,@YX_ProXXCon,@YX_ProWeight,@YX_ProDw,@YX_YnBs,@YX_YnNum,@YX_StarNum,");
                StrSql.Append("@YX_KcNum,@YX_ProPrice,@YX_AddTime,@YX_ProDZ,@YX_Veri,@YX_JFNum,@YX_ProCD,@YX_ProYear,@YX_ProGG,@YX_ProJD,@YX_ProShop,@YX_ZT1,@YX_ZT2,@YX_ZT3,@YX_ZT4,@YX_PinPai,");
                StrSql.Append("@YX_userid,@YX_prosxid,@YX_proskin,@YX_proyxq,@YX_sf,@YX_cs,@YX_hp,@YX_yb,@YX_bx,@YX_shopclassid,");
                StrSql.Append("@YX_jyfs,@YX_yhdyf,@YX_py,@YX_kd,@YX_EMS,@YX_gmcount,@YX_gmfs,@YX_jjfd,@YX_zt,@comity,@num)");

                // The command runs on the inherited connection con. This method does not open it
                // itself.
                SqlCommand myCmd = new SqlCommand(StrSql.ToString(), con);
                myCmd.Parameters.Add(new SqlParameter("@YX_Class", SqlDbType.Int));
                myCmd.Parameters["@YX_Class"].Value = YX_Class;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProductName", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProductName"].Value = YX_ProductName;
                myCmd.Parameters.Add(new SqlParameter("@YX_BMa", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_BMa"].Value = YX_BMa;
                myCmd.Parameters.Add(new SqlParameter("@YX_KeysWords", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_KeysWords"].Value = YX_KeysWords;
                myCmd.Parameters.Add(new SqlParameter("@YX_Product_Type", SqlDbType.VarChar, 10));
                myCmd.Parameters["@YX_Product_Type"].Value = YX_Product_Type;
                myCmd.Parameters.Add(new SqlParameter("@YX_Sm", SqlDbType.Int));
                myCmd.Parameters["@YX_Sm"].Value = YX_Sm;
                myCmd.Parameters.Add(new SqlParameter("@YX_TPrice", SqlDbType.Int));
                myCmd.Parameters["@YX_TPrice"].Value = YX_TPrice;
                myCmd.Parameters.Add(new SqlParameter("@YX_Tj", SqlDbType.Int));
                myCmd.Parameters["@YX_Tj"].Value = YX_Tj;
                myCmd.Parameters.Add(new SqlParameter("@YX_Display", SqlDbType.Int));
                myCmd.Parameters["@YX_Display"].Value = YX_Display;
                myCmd.Parameters.Add(new SqlParameter("@YX_Spic", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_Spic"].Value = YX_Spic;
                myCmd.Parameters.Add(new SqlParameter("@YX_Bpic", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_Bpic"].Value = YX_Bpic;
                // Both long-content fields are sent as Text with a declared size of 3000000,
                // unlike the short VarChar fields around them.
                myCmd.Parameters.Add(new SqlParameter("@YX_ProCon", SqlDbType.Text, 3000000));
                myCmd.Parameters["@YX_ProCon"].Value = YX_ProCon;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProXXCon", SqlDbType.Text, 3000000));
                myCmd.Parameters["@YX_ProXXCon"].Value = YX_ProXXCon;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProWeight", SqlDbType.Int));
                myCmd.Parameters["@YX_ProWeight"].Value = YX_ProWeight;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProDw", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProDw"].Value = YX_ProDw;
                myCmd.Parameters.Add(new SqlParameter("@YX_YnBs", SqlDbType.Int));
                myCmd.Parameters["@YX_YnBs"].Value = YX_YnBs;
                myCmd.Parameters.Add(new SqlParameter("@YX_YnNum", SqlDbType.Int));
                myCmd.Parameters["@YX_YnNum"].Value = YX_YnNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_StarNum", SqlDbType.Int));
                myCmd.Parameters["@YX_StarNum"].Value = YX_StarNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_KcNum", SqlDbType.Int));
                myCmd.Parameters["@YX_KcNum"].Value = YX_KcNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProPrice", SqlDbType.Float));
                myCmd.Parameters["@YX_ProPrice"].Value = YX_ProPrice;
                myCmd.Parameters.Add(new SqlParameter("@YX_AddTime", SqlDbType.DateTime));
                myCmd.Parameters["@YX_AddTime"].Value = YX_AddTime;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProDZ", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProDZ"].Value = YX_ProDZ;
                myCmd.Parameters.Add(new SqlParameter("@YX_Veri", SqlDbType.Int));
                myCmd.Parameters["@YX_Veri"].Value = YX_Veri;
                // The parameter is named after the YX_JFNum column but carries the YX_JF field.
                myCmd.Parameters.Add(new SqlParameter("@YX_JFNum", SqlDbType.Float));
                myCmd.Parameters["@YX_JFNum"].Value = YX_JF;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProCD", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProCD"].Value = YX_ProCD;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProYear", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProYear"].Value = YX_ProYear;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProGG", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProGG"].Value = YX_ProGG;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProJD", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProJD"].Value = YX_ProJD;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProShop", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProShop"].Value = YX_ProShop;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT1", SqlDbType.Int));
                myCmd.Parameters["@YX_ZT1"].Value = YX_ZT1;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT2", SqlDbType.Int));
                myCmd.Parameters["@YX_ZT2"].Value = YX_ZT2;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT3", SqlDbType.Int));
                myCmd.Parameters["@YX_ZT3"].Value = YX_ZT3;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT4", SqlDbType.Int));
                myCmd.Parameters["@YX_ZT4"].Value = YX_ZT4;
                myCmd.Parameters.Add(new SqlParameter("@YX_PinPai", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_PinPai"].Value = YX_PinPai;
                myCmd.Parameters.Add(new SqlParameter("@YX_userid", SqlDbType.Int));
                myCmd.Parameters["@YX_userid"].Value = YX_userid;
                myCmd.Parameters.Add(new SqlParameter("@YX_prosxid", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_prosxid"].Value = YX_Prosxid;
                myCmd.Parameters.Add(new SqlParameter("@YX_proskin", SqlDbType.Int));
                myCmd.Parameters["@YX_proskin"].Value = YX_proskin;
                myCmd.Parameters.Add(new SqlParameter("@YX_proyxq", SqlDbType.Int));
                myCmd.Parameters["@YX_proyxq"].Value = YX_Proyxq;
                myCmd.Parameters.Add(new SqlParameter("@YX_sf", SqlDbType.Int));
                myCmd.Parameters["@YX_sf"].Value = YX_Prosf;
                myCmd.Parameters.Add(new SqlParameter("@YX_cs", SqlDbType.Int));
                myCmd.Parameters["@YX_cs"].Value = YX_Procs;
                myCmd.Parameters.Add(new SqlParameter("@YX_yb", SqlDbType.Int));
                myCmd.Parameters["@YX_yb"].Value = YX_Proyb;
                myCmd.Parameters.Add(new SqlParameter("@YX_bx", SqlDbType.Int));
                myCmd.Parameters["@YX_bx"].Value = YX_Probx;
                myCmd.Parameters.Add(new SqlParameter("@YX_hp", SqlDbType.Int));
                myCmd.Parameters["@YX_hp"].Value = YX_Prohp;
                myCmd.Parameters.Add(new SqlParameter("@YX_shopclassid", SqlDbType.Int));
                myCmd.Parameters["@YX_shopclassid"].Value = YX_ProSHopclass;
                myCmd.Parameters.Add(new SqlParameter("@YX_jyfs", SqlDbType.Int));
                myCmd.Parameters["@YX_jyfs"].Value = YX_cSendType;
                myCmd.Parameters.Add(new SqlParameter("@YX_yhdyf", SqlDbType.Int));
                myCmd.Parameters["@YX_yhdyf"].Value = YX_Proyfdyf;
                myCmd.Parameters.Add(new SqlParameter("@YX_py", SqlDbType.Float));
                myCmd.Parameters["@YX_py"].Value = YX_Propy;
                myCmd.Parameters.Add(new SqlParameter("@YX_kd", SqlDbType.Float));
                myCmd.Parameters["@YX_kd"].Value = YX_Prokd;
                myCmd.Parameters.Add(new SqlParameter("@YX_EMS", SqlDbType.Float));
                myCmd.Parameters["@YX_EMS"].Value = YX_EMS;
                myCmd.Parameters.Add(new SqlParameter("@YX_gmcount", SqlDbType.Int));
                myCmd.Parameters["@YX_gmcount"].Value = YX_Progmcountm;
                myCmd.Parameters.Add(new SqlParameter("@YX_gmfs", SqlDbType.Int));
                myCmd.Parameters["@YX_gmfs"].Value = YX_Progmfs;
                myCmd.Parameters.Add(new SqlParameter("@YX_jjfd", SqlDbType.Float));
                // Reads through the YXProjjpd property, which returns the same YX_Projjpd field
                // that the other methods use.
                myCmd.Parameters["@YX_jjfd"].Value = YXProjjpd;
                myCmd.Parameters.Add(new SqlParameter("@YX_zt", SqlDbType.Int));
                // The on-shelf flag YX_sj is what fills the YX_zt column.
                myCmd.Parameters["@YX_zt"].Value = YX_sj;
                myCmd.Parameters.Add(new SqlParameter("@comity", SqlDbType.VarChar, 50));
                myCmd.Parameters["@comity"].Value = comity;
                // The size argument of 4 matches the four bytes of a SQL int.
                myCmd.Parameters.Add(new SqlParameter("@num", SqlDbType.Int,4));
                myCmd.Parameters["@num"].Value = num;
                myCmd.ExecuteNonQuery();
                myCmd.Parameters.Clear();
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception that carries the original message and keeps the
                // original as InnerException. Code catching SqlException by type will not match
                // this.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs after success or failure, before true is returned or the rethrown exception
                // leaves the method.
                Close();
            }
            return true;
        }
        /// <summary>
        /// 添加竞拍产品
        /// </summary>
        public bool Add_BuyProduct()
        {
            // Inserts a shorter row into yx_buyproduct. It sends class, name, small picture,
            // content, stock, price, add time, brand, seller id, approval number, delivery and
            // shipping flags, and status. Big picture, keywords, fees and counters are not sent.
            try
            {
                StringBuilder StrSql = new StringBuilder();
                StrSql.Append("insert into yx_buyproduct (YX_Class,YX_ProductName,");
                StrSql.Append("YX_Spic,YX_ProCon,");
                StrSql.Append("YX_KcNum,YX_ProPrice,YX_AddTime,YX_Veri,YX_PinPai,");
                StrSql.Append("YX_userid,YX_prosxid,YX_proskin,YX_proyxq,YX_sf,YX_cs,YX_yb,YX_zt)");
                StrSql.Append(" values (@YX_Class,@YX_ProductName,");
                StrSql.Append("@YX_Spic,@YX_ProCon,");
                StrSql.Append("@YX_KcNum,@YX_ProPrice,@YX_AddTime,@YX_Veri,@YX_PinPai,");
                StrSql.Append("@YX_userid,@YX_prosxid,@YX_proskin,@YX_proyxq,@YX_sf,@YX_cs,@YX_yb,@YX_zt)");

                SqlCommand myCmd = new SqlCommand(StrSql.ToString(), con);
                myCmd.Parameters.Add(new SqlParameter("@YX_Class", SqlDbType.Int));
                myCmd.Parameters["@YX_Class"].Value = YX_Class;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProductName", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProductName"].Value = YX_ProductName;
                myCmd.Parameters.Add(new SqlParameter("@YX_Spic", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_Spic"].Value = YX_Spic;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProCon", SqlDbType.Text, 3000000));
                myCmd.Parameters["@YX_ProCon"].Value = YX_ProCon;
                myCmd.Parameters.Add(new SqlParameter("@YX_KcNum", SqlDbType.Int));
                // Uses the YXKcNum property, which returns the same YX_KcNum field.
                myCmd.Parameters["@YX_KcNum"].Value = YXKcNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProPrice", SqlDbType.Float));
                myCmd.Parameters["@YX_ProPrice"].Value = YX_ProPrice;
                myCmd.Parameters.Add(new SqlParameter("@YX_AddTime", SqlDbType.DateTime));
                myCmd.Parameters["@YX_AddTime"].Value = YX_AddTime;
                myCmd.Parameters.Add(new SqlParameter("@YX_Veri", SqlDbType.Int));
                myCmd.Parameters["@YX_Veri"].Value = YX_Veri;
                myCmd.Parameters.Add(new SqlParameter("@YX_PinPai", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_PinPai"].Value = YX_PinPai;
                myCmd.Parameters.Add(new SqlParameter("@YX_userid", SqlDbType.Int));
                myCmd.Parameters["@YX_userid"].Value = YX_userid;
                myCmd.Parameters.Add(new SqlParameter("@YX_prosxid", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_prosxid"].Value = YX_Prosxid;
                myCmd.Parameters.Add(new SqlParameter("@YX_proskin", SqlDbType.Int));
                myCmd.Parameters["@YX_proskin"].Value = YX_proskin;
                myCmd.Parameters.Add(new SqlParameter("@YX_proyxq", SqlDbType.Int));
                myCmd.Parameters["@YX_proyxq"].Value = YX_Proyxq;
                myCmd.Parameters.Add(new SqlParameter("@YX_sf", SqlDbType.Int));
                myCmd.Parameters["@YX_sf"].Value = YX_Prosf;
                myCmd.Parameters.Add(new SqlParameter("@YX_cs", SqlDbType.Int));
                myCmd.Parameters["@YX_cs"].Value = YX_Procs;
                myCmd.Parameters.Add(new SqlParameter("@YX_yb", SqlDbType.Int));
                myCmd.Parameters["@YX_yb"].Value = YX_Proyb;
                myCmd.Parameters.Add(new SqlParameter("@YX_zt", SqlDbType.Int));
                // As in Add_Praduct, the shelf flag YX_sj is stored in YX_zt.
                myCmd.Parameters["@YX_zt"].Value = YX_sj;
                myCmd.ExecuteNonQuery();
                myCmd.Parameters.Clear();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                Close();
            }
            // As with Add_Praduct, true is reached only when the insert ran without throwing.
            return true;
        }
        /// <summary>
        /// 修改产品添
        /// </summary>
        /// <param name="YX_ID"></param>
        public void SelectPro(int YX_ID)
        {
            // Loads one YX_Product row through stored procedure Pro_ShowProduct with a single int
            // @id. The array element is filled in place without being constructed, which relies on
            // YX_ProceducreParameter being a value type.
            YX_ProceducreParameter[] param = new YX_ProceducreParameter[1];
            param[0].L_dbtPType = SqlDbType.Int;
            param[0].L_iPSize = 4;
            param[0].L_obPValue = YX_ID;
            param[0].L_pdDirection = ParameterDirection.Input;
            param[0].L_strPName = "@id";
            // The reader is obtained before the try. The finally below therefore covers reading
            // the row, not the procedure call that produces the reader.
            SqlDataReader sdr = YX_PROCEDURE_DataReader("Pro_ShowProduct", param);
            try
            {
                // Only the first row is read. If the id matches nothing, every field keeps its
                // previous value, so a reused instance is not reset.
                if (sdr.Read())
                {
                    // Converts the column's text with Convert.ToInt16. It must be a numeral within
                    // -32768..32767; a NULL becomes empty text and throws FormatException.
                    YX_sptj = Convert.ToInt16(sdr["YX_sptj"].ToString());
                    // Any NULL in the numeric columns makes Convert throw InvalidCastException,
                    // which the catch rethrows. String columns read with ToString instead turn
                    // NULL into an empty string.
                    YX_Propy = Convert.ToDouble(sdr["yx_py"]);
                    YX_Prokd = Convert.ToDouble(sdr["yx_kd"]);
                    YX_EMS = Convert.ToDouble(sdr["yx_EMS"]);
                    YX_Progmfs = Convert.ToInt32(sdr["YX_Progmfs"]);
                    YX_Proyfdyf = Convert.ToInt32(sdr["YX_yhdyf"]);
                    // Name and category code are read by ordinal positions 3 and 4, unlike every
                    // other column. The procedure's result must keep them at those positions.
                    YXProductName = sdr[3].ToString();
                    YX_BMa = sdr[4].ToString();
                    YX_Class = Convert.ToInt16(sdr["YX_Class"]);
                    YX_ProSHopclass = Convert.ToInt32(sdr["YX_shopclassid"]);
                    YX_Product_Type = sdr["YX_Product_Type"].ToString();
                    YX_KeysWords = sdr["YX_KeysWord"].ToString();
                    YX_Sm = Convert.ToInt16(sdr["YX_Sm"]);
                    YX_TPrice = Convert.ToInt16(sdr["YX_TPrice"]);
                    YX_Tj = Convert.ToInt16(sdr["YX_Tj"]);
                    YX_Spic = sdr["YX_Spic"].ToString();
                    YX_Bpic = sdr["YX_Bpic"].ToString();
                    YX_ProCon = sdr["YX_ProCon"].ToString();
                    YX_ProXXCon = sdr["YX_ProXXCon"].ToString();
                    // Convert.ToInt32 turns the stored weight into a whole number before it is
                    // held in the double field.
                    YX_ProWeight = Convert.ToInt32(sdr["YX_ProWeight"]);
                    YX_ProDw = sdr["YX_ProDw"].ToString();
                    YX_YnBs = Convert.ToInt16(sdr["YX_YnBs"]);
                    YX_YnNum = Convert.ToInt32(sdr["YX_YnNum"]);
                    YX_StarNum = Convert.ToInt32(sdr["YX_StarNum"]);
                    YX_KcNum = Convert.ToInt32(sdr["YX_KcNum"]);
                    YX_XSNum = Convert.ToInt32(sdr["YX_XSNum"]);
                    YX_ProPrice = Convert.ToDouble(sdr["YX_ProPrice"]);
                    YX_ProDZ = sdr["YX_ProDZ"].ToString();
                    YX_JF = Convert.ToDouble(sdr["YX_JFNum"]);
                    YX_ProCD = sdr["YX_ProCD"].ToString();
                    YX_ProYear = sdr["YX_ProYear"].ToString();
                    YX_ProGG = sdr["YX_ProGG"].ToString();
                    YX_ProJD = sdr["YX_ProJD"].ToString();
                    YX_ProShop = sdr["YX_ProShop"].ToString();
                    YX_ZT1 = Convert.ToInt16(sdr["YX_ZT1"]);
                    YX_ZT2 = Convert.ToInt16(sdr["YX_ZT2"]);
                    YX_ZT3 = Convert.ToInt16(sdr["YX_ZT3"]);
                    YX_ZT4 = Convert.ToInt16(sdr["YX_ZT4"]);
                    YX_Display = Convert.ToInt16(sdr["YX_Display"]);
                    YX_PinPai = sdr["YX_PinPai"].ToString();
                    // Some values go through their properties and some straight to fields. Each
                    // property here only sets its backing field, so both routes store the same
                    // way.
                    YXProsf = Convert.ToInt32(sdr["YX_sf"]);
                    YXProcs = Convert.ToInt32(sdr["YX_cs"]);
                    YXProyb = Convert.ToInt32(sdr["yx_yb"]);
                    YXViewNum = Convert.ToInt32(sdr["yx_viewnum"]);
                    YX_userid = Convert.ToInt32(sdr["yx_userid"]);
                    YX_Prosxid = sdr["yx_prosxid"].ToString();
                    YX_Probx = Convert.ToInt32(sdr["yx_bx"]);
                    YX_Prohp = Convert.ToInt32(sdr["yx_hp"]);
                    YX_cSendType = Convert.ToInt32(sdr["yx_jyfs"]);
                    YX_Proyxq = Convert.ToInt32(sdr["yx_proyxq"]);
                    // Keeps the add time only as text in addsj. That text, in the current
                    // culture's format, is the kind of date string Getprosj parses back.
                    YX_addsj = sdr["yx_addtime"].ToString();
                    YXProjjpd = Convert.ToDouble(sdr["yx_projjfd"]);
                    YX_proskin = Convert.ToInt32(sdr["YX_proskin"]);
                    // TryParse leaves YX_sj at 0 without error when YX_zt is NULL or not a number,
                    // unlike the strict conversions around it.
                    int.TryParse(sdr["YX_zt"].ToString(), out YX_sj);
                    // Convert.ToString gives an empty string for a NULL yx_comity rather than
                    // throwing.
                    comity = Convert.ToString(sdr["yx_comity"]);
                    num = Convert.ToInt32(sdr["yx_num"]);
                }
            }
            catch (Exception ex)
            {
                // Same wrapping as in the insert methods: a plain Exception with the original kept
                // as InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // The reader is closed before the inherited connection is closed.
                sdr.Close();
                Close();
            }
        }
        /// <summary>
        /// 修改竞拍产品添
        /// </summary>
        /// <param name="YX_ID"></param>
        public void SelectBuyPro(int YX_ID)
        {
            // Same pattern as SelectPro, but against Pro_ShowBuyProduct and only for the auction
            // columns listed below. Every other field, including YX_Veri and YX_AddTime, keeps its
            // current value from earlier use of the instance.
            YX_ProceducreParameter[] param = new YX_ProceducreParameter[1];
            param[0].L_dbtPType = SqlDbType.Int;
            param[0].L_iPSize = 4;
            param[0].L_obPValue = YX_ID;
            param[0].L_pdDirection = ParameterDirection.Input;
            param[0].L_strPName = "@id";
            SqlDataReader sdr = YX_PROCEDURE_DataReader("Pro_ShowBuyProduct", param);
            try
            {
                if (sdr.Read())
                {
                    // Here the name is read by column name rather than by position.
                    YXProductName = sdr["yx_productname"].ToString();
                    YX_Class = Convert.ToInt16(sdr["YX_Class"]);
                    YX_Spic = sdr["YX_Spic"].ToString();
                    YX_ProCon = sdr["YX_ProCon"].ToString();
                    YX_KcNum = Convert.ToInt32(sdr["YX_KcNum"]);
                    YX_ProPrice = Convert.ToDouble(sdr["YX_ProPrice"]);
                    YX_PinPai = sdr["YX_PinPai"].ToString();
                    YXProsf = Convert.ToInt32(sdr["YX_sf"]);
                    YXProcs = Convert.ToInt32(sdr["YX_cs"]);
                    YXProyb = Convert.ToInt32(sdr["yx_yb"]);
                    YXViewNum = Convert.ToInt32(sdr["yx_viewnum"]);
                    YX_userid = Convert.ToInt32(sdr["yx_userid"]);
                    YX_Prosxid = sdr["yx_prosxid"].ToString();
                    YX_Proyxq = Convert.ToInt32(sdr["yx_proyxq"]);
                    YX_addsj = sdr["yx_addtime"].ToString();
                    YX_proskin = Convert.ToInt32(sdr["YX_proskin"]);
                    // Strict conversion: a NULL status throws here, whereas SelectPro would give
                    // 0.
                    YX_sj = Convert.ToInt32(sdr["YX_zt"]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                sdr.Close();
                Close();
            }
        }
        /// <summary>
        /// 修改产品资料保存
        /// </summary>
        /// <param name="YX_ID"></param>
        /// <returns></returns>
        public void Edit_Pro(int YX_ID)
        {
            // Overwrites the YX_Product columns listed below with the current field values for row
            // YX_ID, so it should follow SelectPro on the same instance. A field SelectPro does
            // not load, such as YX_Veri or YX_AddTime, is written from whatever it holds now.
            // Nothing reports the affected row count, so an id that matches no row passes without
            // error.
            try
            {
                StringBuilder StrSql = new StringBuilder();
                StrSql.Append("update YX_Product set YX_Class=@YX_Class,YX_ProductName=@YX_ProductName,YX_BMa=@YX_BMa,YX_KeysWord=@YX_KeysWords,YX_Product_Type=@YX_Product_Type,YX_Sm=@YX_Sm,YX_TPrice=@YX_TPrice,");
                StrSql.Append("YX_Tj=@YX_Tj,YX_Display=@YX_Display,YX_Spic=@YX_Spic,YX_Bpic=@YX_Bpic,YX_ProCon=@YX_ProCon,YX_ProXXCon=@YX_ProXXCon,YX_ProWeight=@YX_ProWeight,YX_ProDw=@YX_ProDw,YX_YnBs=@YX_YnBs,YX_YnNum=@YX_YnNum,YX_StarNum=@YX_StarNum,");
                StrSql.Append("YX_KcNum=@YX_KcNum,YX_ProPrice=@YX_ProPrice,YX_AddTime=@YX_AddTime,YX_ProDZ=@YX_ProDZ,YX_Veri=@YX_Veri,YX_JFNum=@YX_JFNum,YX_ProCD=@YX_ProCD,YX_ProYear=@YX_ProYear,YX_ProGG=@YX_ProGG,YX_ProJD=@YX_ProJD,YX_ProShop=@YX_ProShop,YX_ZT1=@YX_ZT1,YX_ZT2=@YX_ZT2,YX_ZT3=@YX_ZT3,YX_ZT4=@YX_ZT4,YX_PinPai=@YX_PinPai,");
                StrSql.Append("YX_userid=@YX_userid,YX_prosxid=@YX_prosxid,YX_proskin=@YX_proskin,YX_proyxq=@YX_proyxq,YX_sf=@YX_sf,YX_cs=@YX_cs,YX_hp=@YX_hp,YX_yb=@YX_yb,YX_bx=@YX_bx,YX_shopclassid=@YX_shopclassid,");
                // The SET list ends at YX_zt. yx_comity, yx_num, YX_XSNum and yx_viewnum are not
                // updated and keep their stored values.
                StrSql.Append("YX_jyfs=@YX_jyfs,YX_yhdyf=@YX_yhdyf,YX_py=@YX_py,YX_kd=@YX_kd,YX_EMS=@YX_EMS,YX_gmcount=@YX_gmcount,YX_progmfs=@YX_progmfs,YX_projjfd=@YX_projjfd,YX_zt=@YX_zt");
                // YX_ID is an int, so only its digits go into the text; for example, 42 gives
                // where YX_ID=42.
                StrSql.Append(" where YX_ID=" + YX_ID);

                SqlCommand myCmd = new SqlCommand(StrSql.ToString(), con);
                myCmd.Parameters.Add(new SqlParameter("@YX_Class", SqlDbType.Int));
                myCmd.Parameters["@YX_Class"].Value = YX_Class;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProductName", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProductName"].Value = YX_ProductName;
                myCmd.Parameters.Add(new SqlParameter("@YX_BMa", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_BMa"].Value = YX_BMa;
                myCmd.Parameters.Add(new SqlParameter("@YX_KeysWords", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_KeysWords"].Value = YX_KeysWords;
                myCmd.Parameters.Add(new SqlParameter("@YX_Product_Type", SqlDbType.VarChar, 10));
                myCmd.Parameters["@YX_Product_Type"].Value = YX_Product_Type;
                // Several flags, the weight, YX_YnBs and YX_Veri are declared SmallInt here but
                // Int in Add_Praduct. On edit their values must fit -32768..32767 or the command
                // fails.
                myCmd.Parameters.Add(new SqlParameter("@YX_Sm", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_Sm"].Value = YX_Sm;
                myCmd.Parameters.Add(new SqlParameter("@YX_TPrice", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_TPrice"].Value = YX_TPrice;
                myCmd.Parameters.Add(new SqlParameter("@YX_Tj", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_Tj"].Value = YX_Tj;
                myCmd.Parameters.Add(new SqlParameter("@YX_Display", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_Display"].Value = YX_Display;
                myCmd.Parameters.Add(new SqlParameter("@YX_Spic", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_Spic"].Value = YX_Spic;
                myCmd.Parameters.Add(new SqlParameter("@YX_Bpic", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_Bpic"].Value = YX_Bpic;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProCon", SqlDbType.Text, 3000000));
                myCmd.Parameters["@YX_ProCon"].Value = YX_ProCon;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProXXCon", SqlDbType.Text, 3000000));
                myCmd.Parameters["@YX_ProXXCon"].Value = YX_ProXXCon;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProWeight", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_ProWeight"].Value = YX_ProWeight;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProDw", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProDw"].Value = YX_ProDw;
                myCmd.Parameters.Add(new SqlParameter("@YX_YnBs", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_YnBs"].Value = YX_YnBs;
                myCmd.Parameters.Add(new SqlParameter("@YX_YnNum", SqlDbType.Int));
                myCmd.Parameters["@YX_YnNum"].Value = YX_YnNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_StarNum", SqlDbType.Int));
                myCmd.Parameters["@YX_StarNum"].Value = YX_StarNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_KcNum", SqlDbType.Int));
                myCmd.Parameters["@YX_KcNum"].Value = YX_KcNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProPrice", SqlDbType.Float));
                myCmd.Parameters["@YX_ProPrice"].Value = YX_ProPrice;
                myCmd.Parameters.Add(new SqlParameter("@YX_AddTime", SqlDbType.DateTime));
                myCmd.Parameters["@YX_AddTime"].Value = YX_AddTime;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProDZ", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProDZ"].Value = YX_ProDZ;
                myCmd.Parameters.Add(new SqlParameter("@YX_Veri", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_Veri"].Value = YX_Veri;
                myCmd.Parameters.Add(new SqlParameter("@YX_JFNum", SqlDbType.Float));
                myCmd.Parameters["@YX_JFNum"].Value = YX_JF;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProCD", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProCD"].Value = YX_ProCD;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProYear", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProYear"].Value = YX_ProYear;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProGG", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_ProGG"].Value = YX_ProGG;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProJD", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProJD"].Value = YX_ProJD;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProShop", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProShop"].Value = YX_ProShop;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT1", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_ZT1"].Value = YX_ZT1;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT2", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_ZT2"].Value = YX_ZT2;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT3", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_ZT3"].Value = YX_ZT3;
                myCmd.Parameters.Add(new SqlParameter("@YX_ZT4", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_ZT4"].Value = YX_ZT4;
                myCmd.Parameters.Add(new SqlParameter("@YX_PinPai", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_PinPai"].Value = YX_PinPai;
                myCmd.Parameters.Add(new SqlParameter("@YX_Userid", SqlDbType.Int));
                myCmd.Parameters["@YX_Userid"].Value = YX_userid;
                myCmd.Parameters.Add(new SqlParameter("@YX_prosxid", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_prosxid"].Value = YX_Prosxid;
                myCmd.Parameters.Add(new SqlParameter("@YX_proskin", SqlDbType.Int));
                myCmd.Parameters["@YX_proskin"].Value = YX_proskin;
                myCmd.Parameters.Add(new SqlParameter("@YX_proyxq", SqlDbType.Int));
                myCmd.Parameters["@YX_proyxq"].Value = YX_Proyxq;
                myCmd.Parameters.Add(new SqlParameter("@YX_sf", SqlDbType.Int));
                myCmd.Parameters["@YX_sf"].Value = YX_Prosf;
                myCmd.Parameters.Add(new SqlParameter("@YX_cs", SqlDbType.Int));
                myCmd.Parameters["@YX_cs"].Value = YX_Procs;
                myCmd.Parameters.Add(new SqlParameter("@YX_hp", SqlDbType.Int));
                myCmd.Parameters["@YX_hp"].Value = YX_Prohp;
                myCmd.Parameters.Add(new SqlParameter("@YX_yb", SqlDbType.Int));
                myCmd.Parameters["@YX_yb"].Value = YX_Proyb;
                myCmd.Parameters.Add(new SqlParameter("@YX_bx", SqlDbType.Int));
                myCmd.Parameters["@YX_bx"].Value = YX_Probx;
                myCmd.Parameters.Add(new SqlParameter("@YX_shopclassid", SqlDbType.Int));
                myCmd.Parameters["@YX_shopclassid"].Value = YX_ProSHopclass;
                myCmd.Parameters.Add(new SqlParameter("@YX_jyfs", SqlDbType.Int));
                myCmd.Parameters["@YX_jyfs"].Value = YX_cSendType;
                myCmd.Parameters.Add(new SqlParameter("@YX_yhdyf", SqlDbType.Int));
                myCmd.Parameters["@YX_yhdyf"].Value = YX_Proyfdyf;
                myCmd.Parameters.Add(new SqlParameter("@YX_py", SqlDbType.Float));
                myCmd.Parameters["@YX_py"].Value = YX_Propy;
                myCmd.Parameters.Add(new SqlParameter("@YX_kd", SqlDbType.Float));
                myCmd.Parameters["@YX_kd"].Value = YX_Prokd;
                myCmd.Parameters.Add(new SqlParameter("@YX_EMS", SqlDbType.Float));
                myCmd.Parameters["@YX_EMS"].Value = YX_EMS;
                myCmd.Parameters.Add(new SqlParameter("@YX_gmcount", SqlDbType.Int));
                myCmd.Parameters["@YX_gmcount"].Value = YX_Progmcountm;
                myCmd.Parameters.Add(new SqlParameter("@YX_progmfs", SqlDbType.Int));
                myCmd.Parameters["@YX_progmfs"].Value = YX_Progmfs;
                myCmd.Parameters.Add(new SqlParameter("@YX_projjfd", SqlDbType.Float));
                // Reads through the YXProjjpd property, which returns the same field the insert
                // uses.
                myCmd.Parameters["@YX_projjfd"].Value = YXProjjpd;
                myCmd.Parameters.Add(new SqlParameter("@YX_zt", SqlDbType.Int));
                // The shelf flag is written to YX_zt, matching what SelectPro reads back.
                myCmd.Parameters["@YX_zt"].Value = YX_sj;
                myCmd.ExecuteNonQuery();
                myCmd.Parameters.Clear();
            }
            catch (Exception ex)
            {
                // Same wrapping as the other methods: a plain Exception with the original as
                // InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 修改竞拍产品资料保存
        /// </summary>
        /// <param name="YX_ID"></param>
        /// <returns></returns>
        public void Edit_BuyPro(int YX_ID)
        {
            // Updates row YX_ID of yx_buyproduct, and writes the picture column only when YX_Spic
            // is not empty. For example, with YX_Spic set to an empty string, the SET list goes
            // straight from YX_ProductName to YX_ProCon, no @YX_Spic parameter is added, and the
            // stored picture is kept.
            try
            {
                string addStr = "";
                // This test must match the one below that adds @YX_Spic. A placeholder without its
                // parameter, or a parameter without its placeholder, makes the command fail.
                if (YX_Spic != "")
                {
                    addStr = "YX_Spic=@YX_Spic,";
                }
                StringBuilder StrSql = new StringBuilder();
                StrSql.Append("update yx_buyproduct set YX_Class=@YX_Class,YX_ProductName=@YX_ProductName,");
                StrSql.Append(addStr + "YX_ProCon=@YX_ProCon,YX_KcNum=@YX_KcNum,");
                StrSql.Append("YX_ProPrice=@YX_ProPrice,YX_AddTime=@YX_AddTime,YX_Veri=@YX_Veri,YX_PinPai=@YX_PinPai,");
                // YX_zt is not in this update, so the auction row's status stays as stored. The
                // same is true of YX_Spic when the picture is empty.
                StrSql.Append("YX_userid=@YX_userid,YX_prosxid=@YX_prosxid,YX_proskin=@YX_proskin,YX_proyxq=@YX_proyxq,YX_sf=@YX_sf,YX_cs=@YX_cs,YX_yb=@YX_yb");
                StrSql.Append(" where YX_ID=" + YX_ID);

                SqlCommand myCmd = new SqlCommand(StrSql.ToString(), con);
                myCmd.Parameters.Add(new SqlParameter("@YX_Class", SqlDbType.Int));
                myCmd.Parameters["@YX_Class"].Value = YX_Class;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProductName", SqlDbType.VarChar, 50));
                myCmd.Parameters["@YX_ProductName"].Value = YX_ProductName;
                // Same condition as the one that built the SET clause, so the parameter exists
                // exactly when its placeholder does.
                if (YX_Spic != "")
                {
                    myCmd.Parameters.Add(new SqlParameter("@YX_Spic", SqlDbType.VarChar, 50));
                    myCmd.Parameters["@YX_Spic"].Value = YX_Spic;
                }
                myCmd.Parameters.Add(new SqlParameter("@YX_ProCon", SqlDbType.Text, 3000000));
                myCmd.Parameters["@YX_ProCon"].Value = YX_ProCon;
                myCmd.Parameters.Add(new SqlParameter("@YX_KcNum", SqlDbType.Int));
                myCmd.Parameters["@YX_KcNum"].Value = YX_KcNum;
                myCmd.Parameters.Add(new SqlParameter("@YX_ProPrice", SqlDbType.Float));
                myCmd.Parameters["@YX_ProPrice"].Value = YX_ProPrice;
                myCmd.Parameters.Add(new SqlParameter("@YX_AddTime", SqlDbType.DateTime));
                myCmd.Parameters["@YX_AddTime"].Value = YX_AddTime;
                // Declared SmallInt, so the brand value must fit -32768..32767 here.
                myCmd.Parameters.Add(new SqlParameter("@YX_Veri", SqlDbType.SmallInt));
                myCmd.Parameters["@YX_Veri"].Value = YX_Veri;
                myCmd.Parameters.Add(new SqlParameter("@YX_PinPai", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_PinPai"].Value = YX_PinPai;
                myCmd.Parameters.Add(new SqlParameter("@YX_Userid", SqlDbType.Int));
                myCmd.Parameters["@YX_Userid"].Value = YX_userid;
                myCmd.Parameters.Add(new SqlParameter("@YX_prosxid", SqlDbType.VarChar, 100));
                myCmd.Parameters["@YX_prosxid"].Value = YX_Prosxid;
                myCmd.Parameters.Add(new SqlParameter("@YX_proskin", SqlDbType.Int));
                myCmd.Parameters["@YX_proskin"].Value = YX_proskin;
                myCmd.Parameters.Add(new SqlParameter("@YX_proyxq", SqlDbType.Int));
                myCmd.Parameters["@YX_proyxq"].Value = YX_Proyxq;
                myCmd.Parameters.Add(new SqlParameter("@YX_sf", SqlDbType.Int));
                myCmd.Parameters["@YX_sf"].Value = YX_Prosf;
                myCmd.Parameters.Add(new SqlParameter("@YX_cs", SqlDbType.Int));
                myCmd.Parameters["@YX_cs"].Value = YX_Procs;
                myCmd.Parameters.Add(new SqlParameter("@YX_yb", SqlDbType.Int));
                myCmd.Parameters["@YX_yb"].Value = YX_Proyb;
                myCmd.ExecuteNonQuery();
                myCmd.Parameters.Clear();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="table"></param>
        /// <param name="SID"></param>
        public void YX_Del(string table, string SID)
        {
            // A null SID is treated as empty, and empty entries are dropped. For example, "3,
            // 7,,9" gives the three ids "3", " 7" and "9".
            string[] ids = (SID ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            StringBuilder idNames = new StringBuilder();
            // Builds one numbered placeholder per id, separated by commas: three ids give
            // @id0,@id1,@id2.
            for (int i = 0; i < ids.Length; i++)
            {
                if (i > 0)
                {
                    idNames.Append(",");
                }
                idNames.Append("@id" + i);
            }
            // The table name is placed into the statement text as given, so it must name a table
            // that has a YX_ID column. With no ids, the list is empty and the text ends in "in
            // ()". The server rejects that, and the catch reports the error.
            string sql = "Delete from " + table + " where YX_ID in (" + idNames.ToString() + ")";
            SqlCommand myCmd;
            try
            {
                myCmd = new SqlCommand(sql, con);
                for (int i = 0; i < ids.Length; i++)
                {
                    // Each id is trimmed and bound as a string by AddWithValue, leaving SQL Server
                    // to convert it when comparing with YX_ID.
                    myCmd.Parameters.AddWithValue("@id" + i, ids[i].Trim());
                }
                myCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {

                // The exception is not rethrown; its message is written into the current HTTP
                // response. This needs a live request, and the caller sees no difference between
                // failure and success.
                System.Web.HttpContext.Current.Response.Write(ex.Message);
            }
            finally
            {
                // The connection is closed whether or not the delete ran.
                Close();
            }
        }
        /// <summary>
        /// 取分类产品数
        /// </summary>
        /// <param name="ShopClassId"></param>
        /// <returns></returns>
        public static string GetProductNum(int ShopClassId)
        {
            // Static, so it uses a fresh YX_sql instead of this instance's connection. COUNT
            // always returns one row, so a shop class with no products gives "0".
            string strSql = "select count(YX_ID) from YX_Product where YX_Shopclassid=" + ShopClassId;
            YX_sql cls = new YX_sql();
            // The count object is converted to int and then to its decimal text, so the caller
            // receives digits rather than a number.
            return Convert.ToInt32(cls.YX_GetObj(strSql)).ToString();
        }
        /// <summary>
        /// 判断产品是否过期
        /// </summary>
        /// <param name="YX_sj"></param>
        /// <param name="YX_Proyxq"></param>
        /// <returns></returns>
        public int Getprosj(string YX_sj, int YX_Proyxq)
        {
            // The parameters hide the fields with the same names: here YX_sj is a date string, not
            // the shelf flag, and YX_Proyxq is a day count. Convert.ToDateTime parses the string
            // with the current culture and throws if it is not a date.
            DateTime Startdate = Convert.ToDateTime(YX_sj);
            // The end time is the start time plus the given number of days.
            DateTime Enddate = Startdate.AddDays(YX_Proyxq);//结束时间
            DateTime Nowdate = System.DateTime.Now;
            // The difference is negative once the end time has passed. TimeSpan components share
            // the sign of the whole span, so the sum below stays negative as well.
            TimeSpan diff = Enddate.Subtract(Nowdate);
            int miao = 0;
            // Worked case: a start 10 days ago with 15 days gives an end about 5 days ahead, so
            // this adds 5 × 86400 = 432000. Leftover hours, minutes and seconds are added next,
            // and milliseconds are dropped.
            miao += diff.Days * 86400;
            miao += diff.Hours * 3600;
            miao += diff.Minutes * 60;
            miao += diff.Seconds;
            // Returns whole seconds left, positive while the listing is still within its period.
            // The int total only holds about 24855 days either way before it overflows.
            return miao;
        }
        /// <summary>
        /// 新拍机制
        /// </summary>
        public void updatepaipai()
        {
            // Settles auctions that have ended and still have YX_OK=0. For each such product it
            // calls the updatepaipai procedure with the product id, its highest bid, and the id of
            // the row holding that bid.
            YX_ProceducreParameter[] perParam = new YX_ProceducreParameter[1];
            perParam[0].L_dbtPType = SqlDbType.VarChar;
            perParam[0].L_iPSize = 200;
            // The query text goes to procedure ShowSql as a VarChar(200) value, so the query must
            // stay within 200 characters. It returns one row per product with cj set to the
            // largest yx_reusercj among its ended, unsettled bids.
            perParam[0].L_obPValue = "select yx_proid,max(yx_reusercj) as cj from  yx_paipai where yx_enddate<getdate() and YX_OK=0 group by yx_proid";
            perParam[0].L_pdDirection = ParameterDirection.Input;
            perParam[0].L_strPName = "@str";
            // Only the first result table is used. If no auction qualifies, it has no rows and the
            // loop below does nothing.
            DataSet ds = YX_PROCEDURE_DataSet("ShowSql", perParam);
            DataTable dt = ds.Tables[0];
            // One three-element array is reused for every product, and each element is overwritten
            // before each call.
            YX_ProceducreParameter[] param = new YX_ProceducreParameter[3];
            YX_sql cl = new YX_sql();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // Takes the id of the single highest-bid row for the product, ordering by
                // yx_reusercj descending. Which row wins a tie depends on the order the server
                // returns.
                int YX_ID = cl.YX_Execint("select top 1 yx_id from yx_paipai where yx_proid=" + Convert.ToInt32(dr["yx_proid"]) + " order by yx_reusercj desc");
                param[0].L_dbtPType = SqlDbType.Int;
                param[0].L_iPSize = 4;
                param[0].L_obPValue = Convert.ToInt32(dr["yx_proid"]);
                param[0].L_pdDirection = ParameterDirection.Input;
                param[0].L_strPName = "@yx_proid";
                param[1].L_dbtPType = SqlDbType.Float;
                param[1].L_iPSize = 8;
                param[1].L_obPValue = Convert.ToDouble(dr["cj"]);
                param[1].L_pdDirection = ParameterDirection.Input;
                param[1].L_strPName = "@yx_reusercj";
                param[2].L_dbtPType = SqlDbType.Int;
                param[2].L_iPSize = 4;
                param[2].L_obPValue = YX_ID;
                param[2].L_pdDirection = ParameterDirection.Input;
                param[2].L_strPName = "@paipaiid";
                // The helper's connection is opened before each procedure call.
                cl.Open();
                try
                {
                    cl.YX_PROCEDURE_NonQuery("updatepaipai", param);
                }
                catch (Exception ex)
                {
                    // Only the message carries over, without the original exception as
                    // InnerException. The loop stops at the first failure, and this method does
                    // not undo calls already made for earlier products.
                    throw new Exception(ex.Message);
                }
            }
        }
        #endregion
    }
}
