/*
 * Static helpers that check user input with regular expressions (phone number, login password,
 * six-digit PIN, numbers). They also apply one shared dark colour scheme to DevExpress grids,
 * buttons and DotNetBar text boxes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevComponents.DotNetBar.Controls;
using System.Drawing;


namespace CydaBex.baseForm
{
    /// <summary>
    /// 常用方法类
    /// </summary>
    public class ComMethod
    {
        /// <summary>
        /// 判断用户名是否符合手机号码规则
        /// </summary>
        /// <param name="phoneNum"></param>
        /// <returns></returns>
        public static bool IsPhoneNum(string phoneNum)
        {
            // Accepts exactly 11 digits with a leading 1 and a second digit of 3, 5, 7 or 8. For
            // example, "13812345678" matches and "14812345678" does not.
            return Regex.IsMatch(phoneNum, "^[1][3578]\\d{9}$");
        }

        /// <summary>
        /// 判断是否是大于6小于十六位，然后由字母、数字和符号组成的密码
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool IsOkPwd(string pwd)
        {
            // Length must be 6 to 16 with no space. The lookahead-only pattern then rejects any
            // value made entirely of digits, entirely of lowercase letters, entirely of uppercase
            // letters, or entirely of symbols. For example, "abcdef" fails, while "abc123" and
            // "abcDEF" pass.
            if (pwd.Length > 16 || pwd.Length < 6 || pwd.Contains(" "))
                return false;
            else
                return Regex.IsMatch(pwd, "^(?![0-9]+$)(?![a-z]+$)(?![A-Z]+$)(?![^0-9a-zA-Z]+$)");
        }

        /// <summary>
        /// 判断是否6位交易密码
        /// </summary>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static bool IsSixNum(string pwd)
        {
            // Exactly six characters from 0-9. "012345" passes; "12345" and "1234567" fail.
            return Regex.IsMatch(pwd, "^[0-9]{6}$");
        }
        /// <summary>
        /// 是否是非负整数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsNumeric(string str)
        {

            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            // Leading zeros are accepted, so "007" counts as numeric. Signs and decimal points
            // make it fail.
            Regex regex = new Regex(@"^[0-9]\d*$");
            return regex.IsMatch(str);
        }
        /// <summary>
        /// 验证数字，小数点后最大保留20位小数(0<decimals(20)<1)
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static bool CheckNumber(string number)
        {
            if (string.IsNullOrEmpty(number))
            {
                return false;
            }
            Regex regex = new Regex(@"^+?\d+(\.\d+)?$");
            return regex.IsMatch(number);
        }
        /// <summary>
        /// 设置GridView前端显示
        /// </summary>
        /// <param name="gridView"></param>
        public static void SetGridDisplay(GridView gridView)
        {
            // Every exception is swallowed, so a failure partway through leaves the grid partly
            // styled with no error raised.
            try
            {
                //设置行指示列的宽度。
                gridView.IndicatorWidth = 34;
                // Both the focused row and the focused cell get the same dark grey, so focus shows
                // as a whole highlighted row.
                gridView.RowHeight = 20;
                //当获取焦点时，当前行的背景色
                gridView.Appearance.FocusedRow.BackColor = Color.FromArgb(73, 73, 73);
                gridView.Appearance.FocusedCell.BackColor = Color.FromArgb(73, 73, 73);
                //禁用菜单                                                           
                gridView.OptionsMenu.EnableColumnMenu = false;
                gridView.OptionsMenu.EnableFooterMenu = false;
                gridView.OptionsMenu.EnableGroupPanelMenu = false;
                //当前列宽不自动填充整个列表宽度              
                gridView.OptionsView.ColumnAutoWidth = false;
                //循环每列，设置列的显示
                foreach (GridColumn gridColumn in gridView.Columns)
                {
                    // 设定单元格样式
                    gridColumn.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                    // 允许列排序
                    gridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                    // 禁止改变列的显示与隐藏
                    gridColumn.OptionsColumn.AllowShowHide = false;
                    // 禁止移动列
                    gridColumn.OptionsColumn.AllowMove = false;
                    // 禁止编辑列
                    gridColumn.OptionsColumn.AllowEdit = false;
                    // 隐藏列的自动过滤
                    gridColumn.OptionsFilter.AllowAutoFilter = false;
                    // 隐藏列的开关的过滤
                    gridColumn.OptionsFilter.AllowFilter = false;
                    // 禁止立即更新列的业务
                    gridColumn.OptionsFilter.ImmediateUpdateAutoFilter = false;
                    // 列宽不固定
                    gridColumn.OptionsColumn.FixedWidth = false;
                    // 表头居中
                    gridColumn.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
                }
            }
            catch { }
        }

        /// <summary>
        /// 设置按钮显示效果
        /// 方向：在构造函数中调用(或使用全局变量)
        /// </summary>
        public static void SetButtonStyle(SimpleButton btn, bool allowFocus = false)
        {
            // Sets a dark gradient background and a fixed 44x18 size. Larger captions need
            // SetButtonStyleWithoutSize instead.
            btn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            btn.Appearance.BackColor = Color.FromArgb(67, 67, 67);
            btn.Appearance.BackColor2 = Color.FromArgb(80, 80, 80);
            btn.Appearance.BorderColor = Color.FromArgb(50, 50, 50);
            btn.Width = 44;
            btn.Height = 18;

            // The two steps together leave AllowFocus equal to the allowFocus argument, which
            // defaults to false.
            btn.AllowFocus = false;   //添加该行代码，让按钮不黑框
            if (allowFocus)
                btn.AllowFocus = true;   //添加该行代码，让按钮不黑框
            //字体
            btn.Font = new Font("宋体", 9);
        }

        /// <summary>
        /// 设置按钮显示效果，无Size
        /// 方向：在构造函数中调用(或使用全局变量)
        /// </summary>
        public static void SetButtonStyleWithoutSize(SimpleButton btn, bool allowFocus = false)
        {
            // Same styling as SetButtonStyle, but it keeps the button's existing width and height.
            btn.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Office2003;
            btn.Appearance.BackColor = Color.FromArgb(67, 67, 67);
            btn.Appearance.BackColor2 = Color.FromArgb(80, 80, 80);
            btn.Appearance.BorderColor = Color.FromArgb(50, 50, 50);

            btn.AllowFocus = false;   //添加该行代码，让按钮不黑框
            if (allowFocus)
                btn.AllowFocus = true;   //添加该行代码，让按钮不黑框
            //字体
            btn.Font = new Font("宋体", 9);
        }

        /// <summary>
        /// 鼠标用于按钮按下时的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Button_MouseDown(Object sender, MouseEventArgs e)
        {
            // Pairs with Button_MouseLeave: pressing sets the blue highlight text colour and
            // leaving restores the light grey. Both must be wired to the same SimpleButton to
            // toggle correctly.
            SimpleButton button = sender as SimpleButton;
            button.Appearance.ForeColor = Color.FromArgb(73, 134, 183);
        }

        /// <summary>
        /// 鼠标离开按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public static void Button_MouseLeave(Object sender, EventArgs e)
        {
            SimpleButton button = sender as SimpleButton;
            button.Appearance.ForeColor = Color.FromArgb(205, 205, 205);
        }
        /// <summary>
        /// 文本框样式修改
        /// </summary>
        /// <param name="txb"></param>
        public static void SetTextBoxStyle(TextBoxX txb)
        {
            // Matches the dark palette used for the grid and button helpers above.
            txb.BackColor = Color.FromArgb(58, 58, 58);
            txb.Border.BorderColor = Color.FromArgb(40, 40, 40);
        }
    }
}
