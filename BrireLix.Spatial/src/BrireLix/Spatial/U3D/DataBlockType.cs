namespace BrireLix.Spatial.U3D
{
    public enum DataBlockType : uint
    {
        //File Header Blocks
        FileHeader = 0x00443355, //U3D File Signature 

        //File Control Blocks
        FileReference = 0xFFFFFF12, //File loading control 
        ModifierChain = 0xFFFFFF14, //Results in Modifier version
        PriorityUpdate = 0xFFFFFF15, //Set update priority threshold
        NewObjectType = 0xFFFFFF16, //User defined object type

        //Model and Node Blocks
        FirstNewObject = 0x00000100,
        LastNewObject = 0x00FFFFFF, //User defined object type range
        GroupNode = 0xFFFFFF21, //Scene graph group node 
        ModelNode = 0xFFFFFF22, //Render operations 
        LightNode = 0xFFFFFF23, //Light node 
        ViewNode = 0xFFFFFF24, //View node
        //3D Primitive Blocks
        CLODMesh = 0xFFFFFF31,
        CLODMeshContinuation = 0xFFFFFF3B, //CLOD Mesh continuation 
        CLODMeshProgressive = 0xFFFFFF3C, //Progressive CLOD Mesh Generation 

        PointSet = 0xFFFFFF36 /**< 3D point primitive declaration.*/,
        PointSetContinuation =
        0xFFFFFF3E /**< 3D point primitive continuation declaration.*/,
        LineSet = 0xFFFFFF37 /**< Line segment primitive declaration.*/,
        LineSetContinuation = 0xFFFFFF3F /**< Line segment continuation.*/,
        Glyph2DModifier = 0xFFFFFF41 /**< 2D text declaration segment.*/,
        SubdivisionModifier =
        0xFFFFFF42 /**< Subdivision surface modifier.*/,
        AnimationModifier = 0xFFFFFF43 /**< Animation controller.*/,
        BoneWeightModifier =
        0xFFFFFF44 /**< Bone weight modifier for vertex skinning.*/,
        ShadingModifier = 0xFFFFFF45 /**< Shader modifier.*/,
        CLODModifier =
        0xFFFFFF46 /**< Transforms a mesh to another level of detail.*/,

        //Lighting, Shading, and Texturing Blocks
        LightResource = 0xFFFFFF51, // Lighting 
        ViewResource = 0xFFFFFF52, //View attributes 
        LitTextureShaderResource =
        0xFFFFFF53 /**< User defined shader combination.*/,
        MaterialResource = 0xFFFFFF54 /**< Advanced shader.*/,
        TextureResource = 0xFFFFFF55 /**< 2D Texture image.*/,
        TextureResourceContinuation =
        0xFFFFFF5C /**< 2D Texture image continuation.*/,

        MotionResource = 0xFFFFFF56 /**< Animation motion container.*/,
    }
}
