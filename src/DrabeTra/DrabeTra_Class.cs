/*
 * Keeps a tree of categories in the YX_NewsClass table and wraps common SQL Server work for a web
 * site: deletes, raw statements, site settings and user checks. It also has a plain user record.
 * The tree is stored flat. Each row carries its parent id, a comma-joined ancestor path starting
 * at "0", a depth, its root id, a child count, previous and next ids, and a global YX_OrderID that
 * sets display order, so Add_NewsClass renumbers order values before it inserts. The database
 * helper class opens and closes one shared YX_sql connection around each instance call, and
 * several helpers report failures by writing to the current HTTP response or by ending it.
 * SolsaLio_User only holds user fields for callers to fill and read.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Web;    //添加web引用
namespace DrabeTra 
{
    #region 添加新闻栏目类
    /// <summary>
    /// Inserts new categories into the flat tree; callers pass the parent id, with 0 meaning a new
    /// root.
    /// </summary>
    public class DrabeTraNews_List
    {
        /// <summary>
        /// Used only for the adapter that loads the parent row when adding a child category, and
        /// closed at the end of Add_NewsClass together with the local connection.
        /// </summary>
        YX_sql Exsql = new YX_sql();
        public DrabeTraNews_List()
        {
        }
        /// <summary>
        /// The new row's YX_ID is the current maximum plus one, or 1 on an empty table, not a
        /// database identity. A root goes to the end of the order. A child goes right after its
        /// parent's last descendant, and every later row is pushed down by one first. Ids and order
        /// values are read through Convert.ToInt16, so they must stay within -32768..32767 or an
        /// OverflowException is thrown. If ClassId matches no row, nothing is inserted and no error
        /// is raised.
        /// </summary>
        public void Add_NewsClass(int ClassId, string ClassName, string Keys_Words, string ClassTxt, int PageType) 
        {
            // This locally opened connection carries every statement in the method except the
            // parent lookup.
            DrabeTra.YX_sql sql = new DrabeTra.YX_sql();
            sql.Open();
            // Defaults for an empty table, so the first category gets id 1 and order 1.
            int newid = 1;
            int neworderid = 1;
            string sql_1 = "select max(YX_ID) from YX_NewsClass";                             
            string sql_Count = "select count(*) from YX_NewsClass";
            SqlCommand cmd_sel = new SqlCommand(sql_Count, sql.con);
            SqlCommand cmd = new SqlCommand();
            // The count is checked first because max() over an empty table returns NULL, which
            // Convert.ToInt16 cannot turn into a number.
            int count1 = Convert.ToInt16(cmd_sel.ExecuteScalar());
            if (count1 != 0)
            {
                cmd.CommandText = sql_1;
                cmd.Connection = sql.con;
                // Example: with a largest id of 9 and a largest order of 12, the new row gets id
                // 10 and, for a root, order 13; the child branch below replaces the order value
                // with one inside the parent's block.
                newid = Convert.ToInt16(cmd.ExecuteScalar()) + 1;
                String sql_neworderid = "select max(YX_OrderID) from YX_NewsClass";
                SqlCommand cmd_neworderid = new SqlCommand(sql_neworderid, sql.con);
                neworderid = Convert.ToInt16(cmd_neworderid.ExecuteScalar()) + 1;
            }
            if (ClassId == 0)//根类别
            {
                // previd stays 0 for the first category, so the first root has no previous
                // sibling.
                int previd = 0;                
                if (count1 != 0)
                {
                    String sql_2 = "select max(YX_ID) from YX_NewsClass where YX_ParentID=0"; //查找最大的根类
                    SqlCommand cmd2 = new SqlCommand(sql_2, sql.con);                         //,找到最大根类编号
                    previd = Convert.ToInt16(cmd2.ExecuteScalar());                          //将最大根类编号记录下来
                    if (previd != 0)                                                               //如果最大根类编号不为0
                    {
                        sql_2 = "update YX_NewsClass set YX_NextID=" + newid + " where YX_ID=" + previd; //为紧挨着前点的编号后点赋值
                        cmd2.CommandText = sql_2;
                        cmd2.Connection = sql.con;
                        cmd2.ExecuteNonQuery();
                    }
                    
                }
                // The root row points to itself through YX_RootID, uses path "0" and depth 0, and
                // is linked after the root with the largest id. Its PrevID is that root and its
                // NextID is 0. Example: with roots 1 and 4 and a new id of 10, root 4 gets NextID
                // 10 and row 10 gets PrevID 4.
                StringBuilder strSql = new StringBuilder();
                strSql.Append("insert into YX_NewsClass ");
                strSql.Append("(YX_ID,YX_ClassName,YX_ParentID,YX_ParentPath,YX_DePath,YX_RootID,YX_Child,YX_PrevID,YX_NextID,YX_OrderID,YX_KeysWord,YX_ClassTxt,YX_PageType) values ");
                strSql.Append("(@YX_ID,@YX_ClassName,@YX_ParentID,@YX_ParentPath,@YX_DePath,@YX_RootID,@YX_Child,@YX_PrevID,@YX_NextID,@YX_OrderID,@YX_KeysWord,@YX_ClassTxt,@YX_PageType)");
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_ID", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_ID"].Value = newid;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_ClassName", System.Data.SqlDbType.VarChar, 50));
                cmd.Parameters["@YX_ClassName"].Value = ClassName;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_ParentID", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_ParentID"].Value = 0;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_ParentPath", System.Data.SqlDbType.VarChar, 10));
                cmd.Parameters["@YX_ParentPath"].Value = "0";
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_DePath", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_DePath"].Value = 0;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_RootID", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_RootID"].Value = newid;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_Child", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_Child"].Value = 0;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_PrevID", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_PrevID"].Value = previd;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_NextID", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_NextID"].Value = 0;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_OrderID", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_OrderID"].Value = neworderid;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_KeysWord", System.Data.SqlDbType.VarChar, 20));
                cmd.Parameters["@YX_KeysWord"].Value = Keys_Words;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_ClassTxt", System.Data.SqlDbType.Text,10000));
                cmd.Parameters["@YX_ClassTxt"].Value = ClassTxt;
                cmd.Parameters.Add(new System.Data.SqlClient.SqlParameter("@YX_PageType", System.Data.SqlDbType.Int));
                cmd.Parameters["@YX_PageType"].Value = PageType;
                cmd.CommandText = strSql.ToString();
                cmd.Connection = sql.con;
                cmd.ExecuteNonQuery();
            }
            else //子类别
            {
                // The parent row's path, depth, root id, child count and order value drive every
                // value of the new child.
                String sql_1_2 = "select * from YX_NewsClass where YX_ID=" + ClassId;
                SqlDataAdapter da_1_2 = new SqlDataAdapter(sql_1_2, Exsql.con);
                DataSet ds_1_2 = new DataSet();
                da_1_2.Fill(ds_1_2, "NewClass");
                DataTable dt_1_2 = ds_1_2.Tables["NewClass"];
                if (dt_1_2.Rows.Count > 0)
                {
                    // Example: parent 5 with path "0,2" and depth 1 gives the child path "0,2,5"
                    // and depth 2, and the child keeps the parent's root id.
                    DataRow dr_1_2 = dt_1_2.Rows[0];
                    String ParentPath = dr_1_2["YX_ParentPath"].ToString();                   //取出欲添加栏目的父类的路径
                    String NewParentPath = ParentPath + "," + ClassId.ToString();             //父类的路径后加上父栏目id为新父栏目的路径
                    int oldDepath = Convert.ToInt16(dr_1_2["YX_DePath"]);                     //取出父栏目的层数
                    int NewDepth = oldDepath + 1;                                              //只要是子栏目层数都加1
                    int Rootid = Convert.ToInt16(dr_1_2["YX_RootID"]);                        //取出父栏目根栏目的id
                    int OldChild = Convert.ToInt16(dr_1_2["YX_Child"]);                       //记录父栏目的子栏目数量
                    int OldOrderId = Convert.ToInt16(dr_1_2["YX_OrderID"]);                   //记录父栏目的序号
                    if (OldChild > 0)                                                            //如果父栏目子栏目数量大于0表示存在子栏目
                    {
                        // Matching the path itself or the path followed by "," and anything picks
                        // every descendant of the parent at any depth, not just direct children.
                        // The "," keeps parent 5 from matching a path such as "0,2,50". The
                        // maximum is therefore the order value of the last row in the parent's
                        // whole subtree.
                        string str_ordersql = "select max(YX_OrderID) from YX_NewsClass where (YX_ParentPath='" + NewParentPath + "' or YX_ParentPath like '" + NewParentPath + ",%') and YX_RootID=" + Rootid; //查询
                        SqlCommand cmd_ordersql = new SqlCommand(str_ordersql, sql.con);           //新建查询对象
                        int NewOrderId = Convert.ToInt16(cmd_ordersql.ExecuteScalar());       //执行查询最大序号，将结果记录NewOrderId
                        // Example: parent at order 4 with descendants at orders 5 and 6, and the
                        // next root at 7, gives NewOrderId 6 and a new child at 7, and the old row
                        // at 7 will move to 8.
                        neworderid = NewOrderId + 1;
                        cmd_ordersql.Dispose();
                        // This lookup uses the order value alone, so it relies on YX_OrderID being
                        // unique across the table. The id it finds, held in nextid, becomes the
                        // new row's YX_PrevID in the insert below.
                        string sql_parmove = "select YX_ID From YX_NewsClass where YX_OrderID=" + NewOrderId;
                        SqlCommand cmd_parmove = new SqlCommand(sql_parmove, sql.con);
                        int nextid = Convert.ToInt16(cmd_parmove.ExecuteScalar());        //查询序号最大的子栏目ID，将结果记录nextid
                        sql_parmove = "Update YX_NewsClass Set YX_NextID=" + newid + " Where YX_OrderID=" + NewOrderId; //修改该子栏目的下一个ID为即将插入的ID
                        cmd_parmove.CommandText = sql_parmove;
                        cmd_parmove.Connection = sql.con;
                        cmd_parmove.ExecuteNonQuery();
                        // The parent's child count goes up in both child cases, which is what
                        // later makes YX_ParentPath search for descendants instead of returning
                        // the id alone.
                        sql_parmove = "Update YX_NewsClass Set YX_Child=YX_Child+1 Where YX_ID="+ClassId;//修改该栏目的子栏目个数
                        cmd_parmove.CommandText = sql_parmove;
                        cmd_parmove.Connection = sql.con;
                        cmd_parmove.ExecuteNonQuery();
                        cmd_parmove.Dispose();
                        // Frees the slot: every row at or after the new order value moves down by
                        // one, so the insert that follows can take neworderid without duplicating
                        // an order value. It has to run before that insert.
                        string sql_update = "update YX_NewsClass set YX_OrderID=YX_OrderID+1 where YX_OrderID >=" + neworderid;
                        SqlCommand cmd_update = new SqlCommand(sql_update, sql.con);
                        cmd_update.ExecuteNonQuery();
                        cmd_update.Dispose();
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("insert into YX_NewsClass ");
                        strSql.Append("(YX_ID,YX_ClassName,YX_ParentID,YX_ParentPath,YX_DePath,YX_RootID,YX_Child,YX_PrevID,YX_NextID,YX_OrderID,YX_KeysWord,YX_ClassTxt,YX_PageType) values ");
                        // Numbers and the path are built into the statement text, while the three
                        // user strings go in as parameters. Here a null string is sent as empty
                        // text.
                        strSql.Append("(" + newid + ",@YX_ClassName," + ClassId + ",'" + NewParentPath + "'," + NewDepth + "," + Rootid + ",0," + nextid + ",0," + neworderid + ",@YX_KeysWord,@YX_ClassTxt," + PageType + ")");
                        SqlCommand cmd_a = new SqlCommand(strSql.ToString(), sql.con);
                        cmd_a.Parameters.AddWithValue("@YX_ClassName", ClassName ?? "");
                        cmd_a.Parameters.AddWithValue("@YX_KeysWord", Keys_Words ?? "");
                        cmd_a.Parameters.AddWithValue("@YX_ClassTxt", ClassTxt ?? "");
                        cmd_a.ExecuteNonQuery();
                        cmd_a.Dispose();
                    }
                    else //没有子栏目
                    {
                        // With no children yet the new child goes straight after the parent.
                        // Example: parent at order 4 gives the child order 5, and the row
                        // previously at 5 moves to 6.
                        neworderid = OldOrderId + 1;
                        SqlCommand movecmd_d = new SqlCommand();
                        movecmd_d.CommandText = "Update YX_NewsClass Set YX_Child=YX_Child+1 Where YX_ID="+ClassId;
                        movecmd_d.Connection = sql.con;
                        movecmd_d.ExecuteNonQuery();
                        movecmd_d.Dispose();
                        string sql_1_d = "update YX_NewsClass set YX_OrderID=YX_OrderID+1 where YX_OrderID >=" + neworderid;
                        SqlCommand cmd_d = new SqlCommand(sql_1_d, sql.con);
                        cmd_d.ExecuteNonQuery();
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("insert into YX_NewsClass ");
                        strSql.Append("(YX_ID,YX_ClassName,YX_ParentID,YX_ParentPath,YX_DePath,YX_RootID,YX_Child,YX_PrevID,YX_NextID,YX_OrderID,YX_KeysWord,YX_ClassTxt,YX_PageType) values ");
                        // The first child has no sibling on either side, so PrevID and NextID are
                        // both 0. Its own child count also starts at 0.
                        strSql.Append("(" + newid + ",@YX_ClassName," + ClassId + ",'" + NewParentPath + "'," + NewDepth + "," + Rootid + ",0,0,0," + neworderid + ",@YX_KeysWord,@YX_ClassTxt," + PageType + ")");
                        SqlCommand cmda_d = new SqlCommand(strSql.ToString(), sql.con);
                        cmda_d.Parameters.AddWithValue("@YX_ClassName", ClassName ?? "");
                        cmda_d.Parameters.AddWithValue("@YX_KeysWord", Keys_Words ?? "");
                        cmda_d.Parameters.AddWithValue("@YX_ClassTxt", ClassTxt ?? "");
                        cmda_d.ExecuteNonQuery();
                        cmda_d.Dispose();
                        
                    }
                    
                }
            }
            Exsql.Close();
            sql.Close();
        }
    }
    #endregion
    #region 关于数据库的操作
    //数据库操作
    public class SolsaLio_DB
    {
        /// <summary>
        /// Shared by the instance methods; each one opens it before use and closes it in a finally
        /// block.
        /// </summary>
        YX_sql ExSql = new YX_sql();
        public SolsaLio_DB() { }
        /// <summary>
        /// Runs a query into a DataSet under the given table name. Any error during Fill is
        /// swallowed, so callers may get a DataSet without that table and should check before
        /// reading it.
        /// </summary>
        public DataSet Db_ds(string sql, string table)
        {
            ExSql.Open();
            SqlDataAdapter sda = new SqlDataAdapter(sql, ExSql.con);
            DataSet sds = new DataSet();
            try
            {
                sda.Fill(sds, table);
                sda.Dispose();
                ExSql.Close();
            }
            catch
            {
                ;
            }
            finally
            {
                ExSql.Close();
            }
            return sds;
        }
        /// <summary>
        /// Deletes one row by YX_ID from the named table after passing the id as text to
        /// DrabeTra_fc.RteNum. Row 1 of YX_Manage is refused: an alert script is written and the
        /// response is ended.
        /// </summary>
        public void YX_Del(string table, int YX_Id)
        {
            DrabeTra_fc.RteNum(YX_Id.ToString());
            if ((table == "YX_Manage") && (YX_Id == 1))
            {
                HttpContext.Current.Response.Write("<script>alert('不允许删除系统管理员！');history.back()</script>");
                // In ASP.NET on .NET Framework, Response.End raises ThreadAbortException, so the
                // delete below does not run for the protected row.
                HttpContext.Current.Response.End();
            }
            ExSql.Open();
            // The table name goes into the statement as given, so it must name a table with a
            // YX_ID column.
            string sql = "Delete from " + table + " where YX_ID=" + YX_Id;
            SqlCommand cmd = new SqlCommand(sql, ExSql.con);
            try
            {
                cmd.ExecuteNonQuery();
            }
            finally
            {
                ExSql.Close();
            }
        }
        public void Deleteproduct(string proid,int userid)
        {
            YX_sql clsql = new YX_sql();
            YX_sql.YX_ProceducreParameter[] pram = new YX_sql.YX_ProceducreParameter[]
           {
               new YX_sql.YX_ProceducreParameter()
               {
                   L_dbtPType = SqlDbType.VarChar,
                   L_iPSize = 100,
                   L_obPValue = proid,
                   L_pdDirection = ParameterDirection.Input,
                   L_strPName = "@id"
               } ,
               new YX_sql.YX_ProceducreParameter()
               {
                   L_dbtPType = SqlDbType.Int,
                   L_iPSize = 10,
                   L_obPValue = userid,
                   L_pdDirection = ParameterDirection.Input,
                   L_strPName = "@userid"
               }
           };
            try
            {
                clsql.Open();
                clsql.YX_PROCEDURE_NonQuery("DeleteProduct", pram);
                DrabeTra_fc.Show_Msg("删除商品成功", "selling_commodity.aspx");
                HttpContext.Current.Response.End();
            }
            catch (Exception e) when (!(e is System.Threading.ThreadAbortException))
            {
                DrabeTra_fc.Show_Msg("删除商品错误");
                HttpContext.Current.Response.End();
            }
            finally
            {
                clsql.Close();
            }
        }
        /// <summary>
        /// Works like the two-argument overload but hands the caller's url to Show_Msg on success
        /// instead of the fixed page name.
        /// </summary>
        public void Deleteproduct(string proid, int userid,string url)
        {
            YX_sql clsql = new YX_sql();
            YX_sql.YX_ProceducreParameter[] pram = new YX_sql.YX_ProceducreParameter[]
           {
               new YX_sql.YX_ProceducreParameter()
               {
                   L_dbtPType = SqlDbType.VarChar,
                   L_iPSize = 100,
                   L_obPValue = proid,
                   L_pdDirection = ParameterDirection.Input,
                   L_strPName = "@id"
               } ,
               new YX_sql.YX_ProceducreParameter()
               {
                   L_dbtPType = SqlDbType.Int,
                   L_iPSize = 10,
                   L_obPValue = userid,
                   L_pdDirection = ParameterDirection.Input,
                   L_strPName = "@userid"
               }
           };
            try
            {
                clsql.Open();
                clsql.YX_PROCEDURE_NonQuery("DeleteProduct", pram);
                DrabeTra_fc.Show_Msg("删除商品成功", url);
                HttpContext.Current.Response.End();
            }
            catch (Exception e) when (!(e is System.Threading.ThreadAbortException))
            {
                DrabeTra_fc.Show_Msg("删除商品错误");
                HttpContext.Current.Response.End();
            }
            finally
            {
                clsql.Close();
            }
        }

        /// <summary>
        /// Removes every row of the named table; errors are written into the response text instead
        /// of being thrown.
        /// </summary>
        public void YX_Del(string table)
        {
            string sql = "Delete from " + table;
            try
            {
                ExSql.Open();
                SqlCommand cmd = new SqlCommand(sql, ExSql.con);
                cmd.ExecuteNonQuery();
                ExSql.Close();
            }
            catch (Exception e)
            {
                HttpContext.Current.Response.Write(e.Message);
            }
            finally
            {
                ExSql.Close();
            }
        }
        public void YX_Del(string table, string SID)
        {
            string[] ids = (SID ?? "").Split(',');
            string[] names = new string[ids.Length];
            SqlCommand cmd = new SqlCommand();
            for (int i = 0; i < ids.Length; i++)
            {
                names[i] = "@id" + i;
                // AddWithValue sends each id as text, so SQL Server converts it when comparing
                // with YX_ID.
                cmd.Parameters.AddWithValue(names[i], ids[i].Trim());
            }
            string sql = "Delete from " + table + " where YX_ID in (" + string.Join(",", names) + ")";
            try
            {
                ExSql.Open();
                cmd.CommandText = sql;
                cmd.Connection = ExSql.con;
                cmd.ExecuteNonQuery();
                ExSql.Close();
            }
            catch (Exception e)
            {
                HttpContext.Current.Response.Write(e.Message);
            }
            finally
            {
                ExSql.Close();
            }
        }
        /// <summary>
        /// Runs any statement that returns no rows; failures are written to the response and not
        /// rethrown.
        /// </summary>
        public void YX_ExecSql(string sql)
        {
            try
            {
                ExSql.Open();
                SqlCommand cmd = new SqlCommand(sql, ExSql.con);
                cmd.ExecuteNonQuery();
                ExSql.Close();
            }
            catch (Exception e)
            {
                HttpContext.Current.Response.Write(e.Message);
            }
            finally
            {
                ExSql.Close();
            }
        }
        //返回系统名称 
        public string System_Title()
        {
            // Returns YX_WebName from the first YX_WebInfo row, or an empty string when there is
            // no row or the read fails. The three methods below follow the same pattern for other
            // columns of that row.
            ExSql.Open();
            string value = "";
            string sql = "select * from YX_WebInfo";
            SqlDataReader dr = ExSql.Re_dr(sql);
            try
            {
                // Only the first row is read; any further rows in YX_WebInfo are ignored.
                if (dr.Read())
                {
                    value = dr["YX_WebName"].ToString();
                }
            }
            catch
            { ; }
            finally
            {
                dr.Close();
                ExSql.Close();
            }
            return value;
        }
        //返回系统域名
        public string System_Http()
        {
            // Same single-row read as System_Title, returning YX_WebUrl.
            ExSql.Open();
            string value = "";
            string sql = "select * from YX_WebInfo";
            SqlDataReader dr = ExSql.Re_dr(sql);
            try
            {
                if (dr.Read())
                {
                    value = dr["YX_WebUrl"].ToString();
                }
            }
            catch
            { ; }
            finally
            {
                dr.Close();
                ExSql.Close();
            }
            return value;
        }
        //返回系统关键字
        public string System_Keysword()
        {
            // Same single-row read, returning YX_Key.
            ExSql.Open();
            string value = "";
            string sql = "select * from YX_WebInfo";
            SqlDataReader dr = ExSql.Re_dr(sql);
            try
            {
                if (dr.Read())
                {
                    value = dr["YX_Key"].ToString();
                }
            }
            catch
            { ; }
            finally
            {
                dr.Close();
                ExSql.Close();
            }
            return value;
        }
        //返回系统备案信息
        public string System_Exc()
        {
            // Same single-row read, returning YX_Ex.
            ExSql.Open();
            string value = "";
            string sql = "select * from YX_WebInfo";
            SqlDataReader dr = ExSql.Re_dr(sql);
            try
            {
                if (dr.Read())
                {
                    value = dr["YX_Ex"].ToString();
                }
            }
            catch
            { ; }
            finally
            {
                dr.Close();
                ExSql.Close();
            }
            return value;
        }
        //返回地址串
        public static string YX_ParentPath(int YX_ID, string tab)
        {
            // Returns the ids of all descendants of YX_ID in table tab as a comma-joined string,
            // or the id itself when its child count is 0 or the row is missing. Example: row 5
            // with path "0,2" and children 8 and 9 gives the search path "0,2,5" and the result
            // "8,9". The row's own id is not in the result when it has children. It uses its own
            // connection, not the shared one.
            YX_sql sq = new YX_sql();
            string ParentPath = "";
            string classIds = "";           
            int Child = 0;
            sq.Open();
            SqlDataReader dr = sq.Re_dr("select YX_ParentPath,YX_Child from " + tab + " where YX_ID=" + YX_ID);
            if (dr.Read())
            {
                // Builds the path a descendant carries, the same way Add_NewsClass builds a
                // child's path from its parent.
                ParentPath = dr["YX_ParentPath"].ToString()+","+YX_ID.ToString();
                Child = Convert.ToInt16(dr["YX_Child"]);                               
            }
            dr.Close();
           
            if (Child != 0) //有子分类 
            {                
                // Matching the exact path or the path followed by "," and more reaches every
                // depth; the "," stops 5 from matching 50.
                SqlDataReader dr1 = sq.Re_dr("select YX_ID from " + tab + " where YX_ParentPath='" + ParentPath + "' or YX_ParentPath like '" + ParentPath + ",%'");               

                while (dr1.Read())
                    classIds = classIds + dr1["YX_ID"].ToString() + ",";                
             

                // Drops the trailing comma left by the loop. If the child count is nonzero but no
                // row matches, the result stays "".
                if (classIds != "")
                {
                    int cLen = classIds.Length - 1;
                    classIds = classIds.Substring(0, cLen);                  
                }
                dr1.Close();
               sq.Close();           
            }
            else
            {
                classIds = YX_ID.ToString();
                
            }
           
            return classIds;
        }
        /// <summary>
        /// Runs a scalar query and returns its value as text. When no row comes back, ToString on
        /// the null result throws inside the try, and the fixed default text is returned instead. A
        /// NULL value gives an empty string.
        /// </summary>
        public static string Retint(string sql)
        {
            string retResult="注册会员";
            YX_sql sd = new YX_sql();
            sd.Open();
            SqlCommand cm = new SqlCommand(sql, sd.con);
            try
            {
                retResult=cm.ExecuteScalar().ToString();
            }
            catch { ; }
            sd.Close();
            return retResult;
        }
        public static bool RetBoolUser(string username)
        {
            YX_sql sd = new YX_sql();
            sd.Open();
            // The user name is passed as a parameter; a null name is searched as "".
            SqlCommand cm = new SqlCommand("select count(*) from YX_userinfo where YX_User=@username", sd.con);
            cm.Parameters.AddWithValue("@username", username ?? "");
            int retInt = Convert.ToInt32(cm.ExecuteScalar());
            sd.Close();
            // True only when exactly one YX_userinfo row has this name; no match and duplicate
            // names both give false.
            if (retInt == 1)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        //查一下点卡到期没有
        public static bool RetBoolUserShop(string username)
        {
            // Reads the user's stored time and day count and passes them to
            // SolsaLio_Product.Getprosj. The method returns true only when that result is above 0.
            // An unknown user leaves temp at 0 and gives false.
            string strsql = "select yx_ShopTime,yX_SHOPOKDay from YX_userinfo where YX_User=@username ";
            YX_sql sd = new YX_sql();
            sd.Open();
            SqlCommand cm = new SqlCommand(strsql, sd.con);
            cm.Parameters.AddWithValue("@username", username ?? "");
            SqlDataReader sdr = cm.ExecuteReader();
            string shoptime = "";
            int shopday = 0;
            SolsaLio_Product shopsj = new SolsaLio_Product();
            int temp = 0;
            if (sdr.Read())
            {
                shoptime = sdr["yx_ShopTime"].ToString();
                // Convert.ToInt32 throws on a NULL day column, so a matching row needs a value
                // there.
                shopday = Convert.ToInt32(sdr["yX_SHOPOKDay"]);
                //剩余天数
                temp = shopsj.Getprosj(shoptime, shopday);
            }
            sd.Close();
           
                
            if (temp > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }
    #endregion
    #region 用户信息类
    /// <summary>
    /// Holds one user's account, contact, address and login fields as plain values. The properties
    /// do no checks, so a new instance has null strings and zero numbers until a caller sets them.
    /// </summary>
    public class SolsaLio_User
    {
        private string YX_User;
        private string YX_UserTname;
        private string YX_UserPassWd;
        private string YX_UserPwdQuestion;
        private string YX_UserAnswer;
        private string YX_UserEmail;
        private string YX_UserTel;
        private string YX_Mobel;
        private string YX_UserAddr;
        private string YX_UserCode;
        private string YX_UserSex;
        private string YX_UserBrithday;
        private string YX_UserMSN;
        private string YX_UserQQ;
        private string YX_UserHttp;
        private string YX_ProductPerson;
        private string YX_ProductEmail;
        private string YX_ProductTel;
        private string YX_ProductCode;
        private string YX_ProductAddr;
        /// <summary>
        /// Login and registration times are kept as strings, so their format is up to the code that
        /// fills and reads them.
        /// </summary>
        private string YX_LoginTime;
        private string YX_LoginIP;
        private string YX_RTime;
        private int YX_UserRank;
        private int YX_LoginNum;   
        public SolsaLio_User() { }
        /// <summary>
        /// Each property reads and writes its private field directly. The property name is the
        /// field name without the underscore, with one exception noted below.
        /// </summary>
        public int YXUserRank
        {
            set
            {
                YX_UserRank = value;
            }
            get
            {
                return YX_UserRank;
            }
        }
        public string YXLoginIP
        {
            set
            {
                YX_LoginIP = value;
            }
            get
            {
                return YX_LoginIP;
            }
        }
        public string YXLoginTime
        {
            set
            {
                YX_LoginTime = value;
            }
            get
            {
                return YX_LoginTime;
            }
        }
        public string YXRTime
        {
            set
            {
                YX_RTime = value;
            }
            get
            {
                return YX_RTime;
            }
        }
        public int YXLoginNum
        {
            set
            {
                YX_LoginNum = value;
            }
            get
            {
                return YX_LoginNum;
            }
        }
        public string YXProductAddr
        {
            set
            {
                YX_ProductAddr = value;
            }
            get
            {
                return YX_ProductAddr;
            }
        }
        public string YXProductCode
        {
            set
            {
                YX_ProductCode = value;
            }
            get
            {
                return YX_ProductCode;
            }
        }
        public string YXProductTel
        {
            set
            {
                YX_ProductTel = value;
            }
            get
            {
                return YX_ProductTel;
            }
        }
        public string YXProductEmail
        {
            set
            {
                YX_ProductEmail = value;
            }
            get
            {
                return YX_ProductEmail;
            }
        }
        public string YXProductPerson
        {
            set
            {
                YX_ProductPerson = value;
            }
            get
            {
                return YX_ProductPerson;
            }
        }
        public string YXUserHttp
        {
            set
            {
                YX_UserHttp = value;
            }
            get
            {
                return YX_UserHttp;
            }
        }
        public string YXUserQQ
        {
            set
            {
                YX_UserQQ = value;
            }
            get
            {
                return YX_UserQQ;
            }
        }
        public string YXUserMSN
        {
            set
            {
                YX_UserMSN = value;
            }
            get
            {
                return YX_UserMSN;
            }
        }
        public string YXUserBrithday
        {
            set
            {
                YX_UserBrithday = value;
            }
            get
            {
                return YX_UserBrithday;
            }
        }
        public string YXUserSex
        {
            set
            {
                YX_UserSex = value;
            }
            get
            {
                return YX_UserSex;
            }
        }
        public string YXUserCode
        {
            set
            {
                YX_UserCode = value;
            }
            get
            {
                return YX_UserCode;
            }
        }
        public string YXUserAddr
        {
            set
            {
                YX_UserAddr = value;
            }
            get
            {
                return YX_UserAddr;
            }
        }
        public string YXMobel
        {
            set
            {
                YX_Mobel = value;
            }
            get
            {
                return YX_Mobel;
            }
        }
        public string YXUserTel
        {
            set
            {
                YX_UserTel = value;
            }
            get
            {
                return YX_UserTel;
            }
        }
        public string YXUserEmail
        {
            set
            {
                YX_UserEmail = value;
            }
            get
            {
                return YX_UserEmail;
            }
        }
        public string YXUserAnswer
        {
            set
            {
                YX_UserAnswer = value;
            }
            get
            {
                return YX_UserAnswer;
            }
        }
        public string YXUserPwdQuestion
        {
            set
            {
                YX_UserPwdQuestion = value;
            }
            get
            {
                return YX_UserPwdQuestion;
            }
        }
        public string YXUserPassWd
        {
            set
            {
                YX_UserPassWd = value;
            }
            get
            {
                return YX_UserPassWd;
            }
        }
        /// <summary>
        /// This property is named with a trailing "r" but reads and writes YX_UserTname.
        /// </summary>
        public string YXUserTnamer
        {
            set
            {
                YX_UserTname = value;
            }
            get
            {
                return YX_UserTname;
            }
        }
        public string YXUser
        {
            set
            {
                YX_User = value;
            }
            get
            {
                return YX_User;
            }
        }
    }  
    #endregion
}
