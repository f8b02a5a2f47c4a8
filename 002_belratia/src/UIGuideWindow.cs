using elnovik.xml;
using elnovik.excel;
using cslib;
using belratia.client;
using elnovik;

//——— 引导窗口
public class UIGuideWindow : UIWindow
{
}
