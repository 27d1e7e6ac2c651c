/// <summary>
/// 场景的基类：构造时初始化，切换场景即给 OVal.scene 赋值
/// </summary>
public class SBase
{
    public SBase()
    {
        Init();
    }
    public SBase(object o)
    {
        // This constructor does not call Init itself. An override of build must call Init, or
        // base.build, after reading its argument.
        build(o);
    }
    /// <summary>
    /// 带参数的创建，子类先取参数再初始化
    /// </summary>
    public virtual void build(object o)
    {
        Init();
    }
    public virtual void Init()
    { }
    public virtual void update()
    { }
    public virtual void dispose()
    { }
}
