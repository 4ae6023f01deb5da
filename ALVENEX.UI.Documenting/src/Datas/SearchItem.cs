/*
 * Pairs a SearchType with two ucButton controls, Label and Button. The constructor stores all
 * three through the properties exactly as given. Each property can be reassigned later, and
 * nothing here checks the values or derives any state from them.
 */
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Documenting.Datas
{
    /// <summary>
    /// 搜索所用数据类型
    /// </summary>
    public class SearchItem
    {

        private SearchType _searchType;

        private ucButton _label;
        private ucButton _button;
        public SearchType SearchType
        {
            get => _searchType;
            set => _searchType = value;
        }
        public ucButton Label
        {
            get => _label;
            set => _label = value;
        }
        public ucButton Button
        {
            get => _button;
            set => _button = value;
        }

        public SearchItem(SearchType type, ucButton label, ucButton button)
        {
            SearchType = type;
            Label = label;
            Button = button;
        }
    }
}
