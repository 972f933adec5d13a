-- The site's database: tables, stored procedures and the seed rows the pages need.
create table YX_WebInfo (
  YX_ID int identity(1,1) primary key,
  YX_WebName nvarchar(100), YX_WebUrl varchar(200), YX_Key nvarchar(200), YX_Ex nvarchar(100),
  YX_TemplateID int default 1, YX_SkinName varchar(50))
GO
create table YX_Channel (YX_ID int identity(1,1) primary key, YX_ChannelName nvarchar(50), YX_Dir varchar(50))
GO
create table YX_Template (
  YX_ID int identity(1,1) primary key,
  YX_TemplateID int, YX_ChannelID int default 0, YX_Name varchar(50), YX_Content ntext)
GO
create table YX_Label (YX_ID int identity(1,1) primary key, YX_Name varchar(50), YX_Content ntext, YX_Type int default 0)
GO
create table YX_Article_CMSClass (YX_ID int identity(1,1) primary key, YX_ClassName nvarchar(50))
GO
create table YX_CMSArticle (
  YX_ID int identity(1,1) primary key,
  YX_ChannelID int, YX_NewsClass int, YX_NewsTitle nvarchar(100), YX_Content ntext,
  YX_Addtime datetime default getdate(), YX_ViewNum int default 0)
GO
create table YX_News (
  YX_ID int identity(1,1) primary key,
  YX_newsclass int default 0, YX_newstitle nvarchar(50), YX_Stat1 int default 0, YX_Stat2 int default 0,
  YX_Stat3 int default 0, YX_ShowPic int default 0, YX_PicUrl varchar(50), YX_Content ntext,
  YX_NewsSH int default 0, yx_zuoze nvarchar(50), YX_Addtime datetime default getdate(), YX_ViewNum int default 0)
GO
create table YX_NewsClass (
  YX_ID int primary key,
  YX_ClassName nvarchar(50), YX_ParentID int, YX_ParentPath varchar(100), YX_DePath int, YX_RootID int,
  YX_Child int default 0, YX_PrevID int default 0, YX_NextID int default 0, YX_OrderID int,
  YX_KeysWord nvarchar(20), YX_ClassTxt ntext, YX_PageType int default 0)
GO
create table YX_ProductClass (
  YX_ID int identity(1,1) primary key,
  YX_ClassName nvarchar(50), YX_ParentID int default 0, YX_ParentPath varchar(100), YX_Child int default 0)
GO
create table YX_Product (
  YX_ID int identity(1,1) primary key,
  YX_Class int, YX_shopclassid int, YX_ProductName nvarchar(50), YX_BMa varchar(50), YX_KeysWord nvarchar(50),
  YX_Product_Type varchar(10), YX_Sm int, YX_TPrice int, YX_Tj int, YX_Display int, YX_Spic varchar(50),
  YX_Bpic varchar(50), YX_ProCon ntext, YX_ProXXCon ntext, YX_ProWeight int, YX_ProDw nvarchar(100),
  YX_YnBs int, YX_YnNum int, YX_StarNum int, YX_KcNum int, YX_XSNum int default 0, YX_ProPrice float,
  YX_AddTime datetime default getdate(), YX_ProDZ nvarchar(50), YX_Veri int, YX_JFNum float,
  YX_ProCD nvarchar(100), YX_ProYear nvarchar(100), YX_ProGG nvarchar(100), YX_ProJD nvarchar(50),
  YX_ProShop nvarchar(50), YX_ZT1 int, YX_ZT2 int, YX_ZT3 int, YX_ZT4 int, YX_PinPai nvarchar(100),
  YX_userid int, YX_prosxid varchar(100), YX_proskin int, YX_proyxq int, YX_sf int, YX_cs int, YX_hp int,
  YX_yb int, YX_bx int, YX_jyfs int, YX_yhdyf int, YX_py float, YX_kd float, YX_EMS float,
  YX_gmcount int, YX_progmfs int, YX_projjfd float, YX_zt int, yx_comity varchar(50), yx_num int,
  YX_sptj int default 0, yx_viewnum int default 0)
GO
create table yx_buyproduct (
  YX_ID int identity(1,1) primary key,
  YX_Class int, YX_ProductName nvarchar(50), YX_Spic varchar(50), YX_ProCon ntext, YX_KcNum int,
  YX_ProPrice float, YX_AddTime datetime default getdate(), YX_Veri int, YX_PinPai nvarchar(100),
  YX_userid int, YX_prosxid varchar(100), YX_proskin int, YX_proyxq int, YX_sf int, YX_cs int, YX_yb int,
  YX_zt int, yx_viewnum int default 0)
GO
create table yx_paipai (
  YX_ID int identity(1,1) primary key,
  yx_proid int, yx_userid int, yx_reusercj float, yx_enddate datetime, YX_OK int default 0)
GO
create table YX_UserInfo (
  YX_UserID int identity(1,1) primary key,
  YX_User varchar(20), YX_UserRank int default 0, YX_UserTname nvarchar(20), YX_UserPwd varchar(50),
  Question nvarchar(50), YX_UserAnswer nvarchar(50), YX_UserEmail varchar(50), YX_UserTel varchar(50),
  YX_Mobel varchar(50), YX_UserAddr nvarchar(50), YX_UserCode varchar(50), YX_UserSex nvarchar(50),
  YX_UserBrithday varchar(50), YX_UserMSN varchar(50), YX_UserQQ varchar(50), YX_UserHttp varchar(50),
  YX_ProductPerson nvarchar(50), YX_ProductEmail varchar(50), YX_ProductTel varchar(50),
  YX_ProductCode varchar(50), YX_ProductAddr nvarchar(50), YX_LoginNum int default 0,
  YX_LoginTime varchar(20), YX_LoginIP varchar(20), YX_ReTime varchar(20),
  yx_ShopTime datetime, yX_SHOPOKDay int default 0)
GO
create table YX_Manage (YX_ID int identity(1,1) primary key, YX_User varchar(20), YX_Pwd varchar(50))
GO
-- Deletes a product only when it belongs to the seller.
create procedure DeleteProduct @id varchar(100), @userid int
as
delete from YX_Product where YX_ID=@id and YX_userid=@userid
GO
create procedure Pro_ShowProduct @id int
as
select * from YX_Product where YX_ID=@id
GO
create procedure Pro_ShowBuyProduct @id int
as
select * from yx_buyproduct where YX_ID=@id
GO
-- Runs the SQL text it is given and returns its rows.
create procedure ShowSql @str varchar(200)
as
exec(@str)
GO
-- Settles one auction: its open bids are closed (YX_OK 1), the winning bid marked (YX_OK 2), and
-- the product takes the winning price.
create procedure updatepaipai @yx_proid int, @yx_reusercj float, @paipaiid int
as
update yx_paipai set YX_OK=1 where yx_proid=@yx_proid and YX_OK=0;
update yx_paipai set YX_OK=2 where YX_ID=@paipaiid;
update yx_buyproduct set YX_ProPrice=@yx_reusercj where YX_ID=@yx_proid
GO
insert into YX_WebInfo (YX_WebName, YX_WebUrl, YX_Key, YX_Ex, YX_TemplateID, YX_SkinName)
values (N'文章网', 'http://127.0.0.1:8080/', N'文章,资讯', N'备案000001号', 1, 'Skin/Default')
GO
insert into YX_Manage (YX_User, YX_Pwd) values ('admin', 'admin')
GO
insert into YX_Channel (YX_ChannelName, YX_Dir) values (N'文章', 'Article')
GO
insert into YX_Article_CMSClass (YX_ClassName) values (N'新闻')
GO
insert into YX_CMSArticle (YX_ChannelID, YX_NewsClass, YX_NewsTitle, YX_Content)
values (1, 1, N'欢迎光临', N'<p>这是第一篇文章。</p>')
GO
insert into YX_Label (YX_Name, YX_Content, YX_Type) values ('Head', N'<h1><a href="Index.aspx">{$Site_Name$}</a></h1><form action="Search.aspx"><input name="Key"/><input type="submit" value="搜索"/></form>', 0)
GO
insert into YX_Label (YX_Name, YX_Content, YX_Type) values ('Foot', N'<p>{$Site_Url$} {$Site_Ex$}</p>', 1)
GO
insert into YX_Template (YX_TemplateID, YX_ChannelID, YX_Name, YX_Content) values (1, 1, 'index',
N'<html><head><title>{$Site_Name$}</title><meta name="keywords" content="{$Site_Keys$}"/><link rel="stylesheet" href="{$Hope_Skin$}/style.css"/></head><body>{$Head$}<ul>{$Article_List$}</ul>{$Foot$}</body></html>')
GO
insert into YX_Template (YX_TemplateID, YX_ChannelID, YX_Name, YX_Content) values (1, 1, 'ArticleList',
N'<html><head><title>{$News_UrlName$} {$Site_Name$}</title><link rel="stylesheet" href="{$Hope_Skin$}/style.css"/></head><body>{$Head$}<h2>{$News_UrlName$}</h2><ul>{$Article_List$}</ul>{$Foot$}</body></html>')
GO
insert into YX_Template (YX_TemplateID, YX_ChannelID, YX_Name, YX_Content) values (1, 1, 'ArticleContent',
N'<html><head><title>{$News_title$} {$Site_Name$}</title><link rel="stylesheet" href="{$Hope_Skin$}/style.css"/></head><body>{$Head$}<h2>{$News_title$}</h2><p>{$News_Addtime$} 阅读 {$News_ReadNums$}</p><div>{$News_Content$}</div>{$Foot$}</body></html>')
GO
insert into YX_Template (YX_TemplateID, YX_ChannelID, YX_Name, YX_Content) values (1, 1, 'Search',
N'<html><head><title>搜索 {$Site_Name$}</title><link rel="stylesheet" href="{$Hope_Skin$}/style.css"/></head><body>{$Head$}<h2>搜索结果</h2><ul>{$Article_List$}</ul>{$Foot$}</body></html>')
GO
insert into YX_Template (YX_TemplateID, YX_ChannelID, YX_Name, YX_Content) values (1, 1, 'ArticleSM',
N'<html><head><title>说明 {$Site_Name$}</title><link rel="stylesheet" href="{$Hope_Skin$}/style.css"/></head><body>{$Head$}<h2>说明</h2><p>{$Site_Name$} {$Site_Url$}</p>{$Foot$}</body></html>')
GO
insert into YX_Template (YX_TemplateID, YX_ChannelID, YX_Name, YX_Content) values (1, 1, 'ArticleTj',
N'<html><head><title>推荐 {$Site_Name$}</title><link rel="stylesheet" href="{$Hope_Skin$}/style.css"/></head><body>{$Head$}<h2>推荐文章</h2><ul>{$Article_List$}</ul>{$Foot$}</body></html>')
GO
