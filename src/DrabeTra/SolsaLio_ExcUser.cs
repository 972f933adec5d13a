/*
 * Writes user records to the YX_UserInfo table and reads single column values back by key. The
 * class inherits its column values from SolsaLio_User: Add_User inserts one row from them, and
 * edit overwrites every listed column of the row whose YX_UserID matches. Both run through the
 * shared Exsql connection and call its Close in a finally block. The two static User_column
 * overloads each create their own YX_sql, build a SELECT with bracket-quoted identifiers from
 * QuoteName, and return the first column of the first row.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace DrabeTra
{
	/// <summary>
	/// Every column value comes from the SolsaLio_User members. Set them all before calling
	/// Add_User or edit, because both methods write every column.
	/// </summary>
	public class SolsaLio_ExcUser : SolsaLio_User
	{
		/// <summary>
		/// Shared by Add_User and edit. Both hand its con to the SqlCommand and call Close on it
		/// when they finish.
		/// </summary>
		YX_sql Exsql = new YX_sql();
		public SolsaLio_ExcUser()
		{
		}
		//新增数据到用户表
		public void Add_User()
		{
			try
			{
				System.Text.StringBuilder strSql = new System.Text.StringBuilder();
				// The column list and the values list pair up by position. Adding or removing a
				// column means changing both lists and adding or removing the matching parameter.
				strSql.Append("insert into YX_UserInfo (YX_User,YX_UserRank,YX_UserTname,YX_UserPwd,Question,YX_UserAnswer,YX_UserEmail,YX_UserTel,");
				strSql.Append("YX_Mobel,YX_UserAddr,YX_UserCode,YX_UserSex,YX_UserBrithday,YX_UserMSN,YX_UserQQ,YX_UserHttp,");
				strSql.Append("YX_ProductPerson,YX_ProductEmail,YX_ProductTel,YX_ProductCode,YX_ProductAddr,YX_LoginNum,YX_LoginTime,YX_LoginIP,YX_ReTime)");
				strSql.Append("values(@YX_User,@YX_UserRank,@YX_UserTname,@YX_UserPwd,@Question,@YX_UserAnswer,@YX_UserEmail,@YX_UserTel,");							
				// The placeholder for YX_UserCode is @X_UserCode, not @YX_UserCode. The parameter
				// added below uses the same spelling, and edit repeats it, so a rename must change
				// all four places.
				strSql.Append("@YX_Mobel,@YX_UserAddr,@X_UserCode,@YX_UserSex,@YX_UserBrithday,@YX_UserMSN,@YX_UserQQ,@YX_UserHttp,");	
				strSql.Append("@YX_ProductPerson,@YX_ProductEmail,@YX_ProductTel,@YX_ProductCode,@YX_ProductAddr,@YX_LoginNum,@YX_LoginTime,@YX_LoginIP,@YX_ReTime)");
				SqlCommand cmd=new SqlCommand(strSql.ToString(),Exsql.con);

				// SqlClient binds parameters by name, so the order they are added in need not
				// follow the order of the SQL text.
				cmd.Parameters.Add(new SqlParameter("@YX_ReTime", SqlDbType.VarChar,20));
				// Each value comes from an inherited SolsaLio_User member. A member that is null,
				// rather than DBNull.Value, leaves its parameter without a value, and the
				// statement is rejected.
				cmd.Parameters["@YX_ReTime"].Value = YXRTime;						
				cmd.Parameters.Add(new SqlParameter("@YX_User", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_User"].Value = YXUser;
				cmd.Parameters.Add(new SqlParameter("@YX_UserRank", SqlDbType.Int));
				cmd.Parameters["@YX_UserRank"].Value = YXUserRank;
				cmd.Parameters.Add(new SqlParameter("@YX_UserTname", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_UserTname"].Value = YXUserTnamer;
				cmd.Parameters.Add(new SqlParameter("@YX_UserPwd", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserPwd"].Value = YXUserPassWd;
				cmd.Parameters.Add(new SqlParameter("@Question", SqlDbType.VarChar,50));
				cmd.Parameters["@Question"].Value = YXUserPwdQuestion;
				cmd.Parameters.Add(new SqlParameter("@YX_UserAnswer", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserAnswer"].Value = YXUserAnswer;
				cmd.Parameters.Add(new SqlParameter("@YX_UserEmail", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserEmail"].Value = YXUserEmail;
				cmd.Parameters.Add(new SqlParameter("@YX_UserTel", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserTel"].Value = YXUserTel;
				cmd.Parameters.Add(new SqlParameter("@YX_Mobel", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_Mobel"].Value = YXMobel;
				cmd.Parameters.Add(new SqlParameter("@YX_UserAddr", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserAddr"].Value =YXUserAddr;
				cmd.Parameters.Add(new SqlParameter("@X_UserCode", SqlDbType.VarChar,50));
				cmd.Parameters["@X_UserCode"].Value = YXUserCode;
				cmd.Parameters.Add(new SqlParameter("@YX_UserSex", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserSex"].Value = YXUserSex;
				cmd.Parameters.Add(new SqlParameter("@YX_UserBrithday", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserBrithday"].Value =YXUserBrithday;
				cmd.Parameters.Add(new SqlParameter("@YX_UserMSN", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserMSN"].Value = YXUserMSN;
				cmd.Parameters.Add(new SqlParameter("@YX_UserQQ", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserQQ"].Value = YXUserQQ;
				cmd.Parameters.Add(new SqlParameter("@YX_UserHttp", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserHttp"].Value = YXUserHttp;

				cmd.Parameters.Add(new SqlParameter("@YX_ProductPerson", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductPerson"].Value = YXProductPerson;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductEmail", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductEmail"].Value = YXProductEmail;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductTel", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductTel"].Value = YXProductTel;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductCode", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductCode"].Value =YXProductCode;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductAddr", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductAddr"].Value = YXProductAddr;
				cmd.Parameters.Add(new SqlParameter("@YX_LoginNum", SqlDbType.Int));
				cmd.Parameters["@YX_LoginNum"].Value = YXLoginNum;
				cmd.Parameters.Add(new SqlParameter("@YX_LoginTime", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_LoginTime"].Value = YXLoginTime;
				cmd.Parameters.Add(new SqlParameter("@YX_LoginIP", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_LoginIP"].Value = YXLoginIP;
				// Runs on whatever state Exsql.con is in. This method never opens the connection
				// itself.
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				// The new exception keeps the original message and holds the original as its inner
				// exception, so callers still see the SqlException underneath.
				throw new Exception(e.Message, e);
			}
			finally
			{
				// Runs on success and on failure alike, so each call to Add_User ends with Exsql
				// closed.
				Exsql.Close();
			}
		}

		/// <summary>
		/// Sets every column, not only changed ones, to the current inherited member values. Fields
		/// the caller did not load overwrite the stored data. If no row has that YX_UserID, nothing
		/// is updated and no error is raised.
		/// </summary>
		public void edit(int YX_UserID)
		{
			try
			{
				System.Text.StringBuilder strSql = new System.Text.StringBuilder();
				strSql.Append("update YX_UserInfo set YX_User=@YX_User,YX_UserRank=@YX_UserRank,YX_UserTname=@YX_UserTname,YX_UserPwd=@YX_UserPwd,Question=@Question,YX_UserAnswer=@YX_UserAnswer,YX_UserEmail=@YX_UserEmail,YX_UserTel=@YX_UserTel,");
				strSql.Append("YX_Mobel=@YX_Mobel,YX_UserAddr=@YX_UserAddr,YX_UserCode=@X_UserCode,YX_UserSex=@YX_UserSex,YX_UserBrithday=@YX_UserBrithday,YX_UserMSN=@YX_UserMSN,YX_UserQQ=@YX_UserQQ,YX_UserHttp=@YX_UserHttp,");
				strSql.Append("YX_ProductPerson=@YX_ProductPerson,YX_ProductEmail=@YX_ProductEmail,YX_ProductTel=@YX_ProductTel,YX_ProductCode=@YX_ProductCode,YX_ProductAddr=@YX_ProductAddr,");
				strSql.Append("YX_LoginNum=@YX_LoginNum,YX_LoginTime=@YX_LoginTime,YX_LoginIP=@YX_LoginIP,YX_ReTime=@YX_ReTime where");
				// The id is an int and is written straight into the SQL text. For example, id 7
				// gives "where YX_UserID=7".
				strSql.Append(" YX_UserID=" + YX_UserID);
				
				SqlCommand cmd=new SqlCommand(strSql.ToString(),Exsql.con);

				// Uses the same names and sizes as Add_User. The rank and login count are declared
				// as SmallInt here and as Int there.
				cmd.Parameters.Add(new SqlParameter("@YX_ReTime", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_ReTime"].Value = YXRTime;						
				cmd.Parameters.Add(new SqlParameter("@YX_User", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_User"].Value = YXUser;
				cmd.Parameters.Add(new SqlParameter("@YX_UserRank", SqlDbType.SmallInt));
				cmd.Parameters["@YX_UserRank"].Value = YXUserRank;
				cmd.Parameters.Add(new SqlParameter("@YX_UserTname", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_UserTname"].Value = YXUserTnamer;
				cmd.Parameters.Add(new SqlParameter("@YX_UserPwd", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserPwd"].Value = YXUserPassWd;
				cmd.Parameters.Add(new SqlParameter("@Question", SqlDbType.VarChar,50));
				cmd.Parameters["@Question"].Value = YXUserPwdQuestion;
				cmd.Parameters.Add(new SqlParameter("@YX_UserAnswer", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserAnswer"].Value = YXUserAnswer;
				cmd.Parameters.Add(new SqlParameter("@YX_UserEmail", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserEmail"].Value = YXUserEmail;
				cmd.Parameters.Add(new SqlParameter("@YX_UserTel", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserTel"].Value = YXUserTel;
				cmd.Parameters.Add(new SqlParameter("@YX_Mobel", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_Mobel"].Value = YXMobel;
				cmd.Parameters.Add(new SqlParameter("@YX_UserAddr", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserAddr"].Value = YXUserAddr;
				cmd.Parameters.Add(new SqlParameter("@X_UserCode", SqlDbType.VarChar,50));
				cmd.Parameters["@X_UserCode"].Value = YXUserCode;
				cmd.Parameters.Add(new SqlParameter("@YX_UserSex", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserSex"].Value = YXUserSex;
				cmd.Parameters.Add(new SqlParameter("@YX_UserBrithday", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserBrithday"].Value = YXUserBrithday;
				cmd.Parameters.Add(new SqlParameter("@YX_UserMSN", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserMSN"].Value = YXUserMSN;
				cmd.Parameters.Add(new SqlParameter("@YX_UserQQ", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserQQ"].Value = YXUserQQ;
				cmd.Parameters.Add(new SqlParameter("@YX_UserHttp", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_UserHttp"].Value = YXUserHttp;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductPerson", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductPerson"].Value = YXProductPerson;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductEmail", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductEmail"].Value = YXProductEmail;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductTel", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductTel"].Value = YXProductTel;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductCode", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductCode"].Value = YXProductCode;
				cmd.Parameters.Add(new SqlParameter("@YX_ProductAddr", SqlDbType.VarChar,50));
				cmd.Parameters["@YX_ProductAddr"].Value = YXProductAddr;
				cmd.Parameters.Add(new SqlParameter("@YX_LoginNum", SqlDbType.SmallInt));
				cmd.Parameters["@YX_LoginNum"].Value = YXLoginNum;
				cmd.Parameters.Add(new SqlParameter("@YX_LoginTime", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_LoginTime"].Value = YXLoginTime;
				cmd.Parameters.Add(new SqlParameter("@YX_LoginIP", SqlDbType.VarChar,20));
				cmd.Parameters["@YX_LoginIP"].Value = YXLoginIP;
				cmd.ExecuteNonQuery();
			}
			catch (Exception e)
			{
				throw new Exception(e.Message, e);
			}
			finally
			{
				Exsql.Close();
			}
		}

		//获取tablename表中 id等于columnkey,column的列值
		public static object User_column(string tablename,int id,string column,string columnkey)		
		{
			// Opens a fresh YX_sql for each lookup, separate from the instance's Exsql.
			YX_sql sql = new YX_sql();
			// For example, ("YX_UserInfo", 5, "YX_UserEmail", "YX_UserID") builds: select
			// [YX_UserEmail] from [YX_UserInfo] where [YX_UserID]=5.
			string strS = "select "+QuoteName(column)+" from "+QuoteName(tablename)+" where "+QuoteName(columnkey)+"="+id+"";
			SqlDataReader es= sql.Re_dr(strS);
			// Defaults to an empty string, so no row and a NULL column both return "" rather than
			// null or DBNull.
			object n="";
			// Only the first row is read. If several rows share the key, the others are ignored.
			if(es.Read())
			{
				if(es[0] != DBNull.Value) 
				{
					n= es[0]; 
				}
			}
			else {n="";}
			es.Close();
			return n;
		}

		//获取tablename表中 用户等于uname,column的列值
		public static object User_column(string tablename,string uname,string column,string columnkey)		
		{
			YX_sql sql = new YX_sql();
			// Doubles each single quote so the value stays inside the string literal. For example,
			// O'Hara becomes N'O''Hara'. A null uname concatenates as nothing, giving N'', which
			// matches an empty string.
			string safeName = uname == null ? null : uname.Replace("'", "''");
			// The N prefix makes the literal Unicode, so non-ASCII user names compare correctly
			// against nvarchar columns.
			string strS = "select "+QuoteName(column)+" from "+QuoteName(tablename)+" where "+QuoteName(columnkey)+"=N'"+safeName+"'";
			SqlDataReader es= sql.Re_dr(strS);
			object n="";
			// Unlike the int overload, there is no DBNull check here. A NULL column value comes
			// back as DBNull.Value, not "".
			if(es.Read()){ n= es[0];}
			else {n="";}
			es.Close();
			return n;
		}

		//把表名或列名(可带架构前缀)按 SQL Server 规则加上方括号
		private static string QuoteName(string name)
		{
			// Splits on every '.', so "dbo.YX_UserInfo" is quoted part by part. A name containing
			// a dot inside brackets is split too. A null name throws before any SQL is built.
			string[] parts = name.Split('.');
			for (int i = 0; i < parts.Length; i++)
			{
				// Trims spaces, strips the surrounding brackets, then doubles any remaining ']' so
				// it cannot close the identifier early. For example, " dbo " becomes "[dbo]", and
				// "[YX_UserInfo]" stays "[YX_UserInfo]".
				parts[i] = "[" + parts[i].Trim().TrimStart('[').TrimEnd(']').Replace("]", "]]") + "]";
			}
			return string.Join(".", parts);
		}
		
	}
}
