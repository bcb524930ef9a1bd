// Stand-in for the code protector's type references that its assembly resolver takes (build only): a type's name
// and assembly-qualified name, and the context of a resolve. Nothing here is decoded.
public class TypeReference
{
    public string Name { get; set; }
}

public class GenericTypeReference : TypeReference
{
    public string QualifiedName { get; set; }
}

public class CallContext
{
}
