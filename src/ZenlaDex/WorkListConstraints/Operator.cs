namespace ZenlaDex.WorkListConstraints
{
    
}
