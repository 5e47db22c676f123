/*
 * Records the position and rotation of a block reference and of each of its attributes when Create
 * is called. Restore writes those values back exactly, and BlockRotationManager uses it before
 * each new rotation. Reset sets the block to rotation 0 and turns the attributes with it. Each
 * method opens its own transaction, so calls are independent of one another.
 */
using System.Collections.Generic;
using Bricscad.ApplicationServices;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CadPlugin.BlockRotations;

internal class BlockState
{
    class AttributeState
    {
        public ObjectId Id { get; set; }
        public double RotationRad { get; set; }
        public Point3d Position { get; set; }
    }

    private ObjectId blockId;
    private double rotation;
    private Point3d position;
    private Document doc;
    private readonly List<AttributeState> attributes = new();

    private BlockState() { }

    public static BlockState Create(Document doc, ObjectId blockId)
    {
        var data = new BlockState { blockId = blockId, doc = doc };
        using var tr = doc.StartTransaction(true);
        var pr = tr.GetObjectRead<BlockReference>(blockId);
        data.rotation = pr.Rotation;
        data.position = pr.Position;

        foreach (ObjectId id in pr.AttributeCollection)
        {
            var att = tr.GetObjectRead<AttributeReference>(id)!;
            data.attributes.Add(new AttributeState { Id = id, RotationRad = att.Rotation, Position = att.Position });
        }
        return data;
    }

    public void Reset()
    {
        using var tr = doc.StartTransaction(true);
        var br = tr.GetObjectWrite<BlockReference>(blockId);
        // Stays null when the block has no attributes; then only the block's position and rotation
        // are reset.
        Matrix3d? matrix = null;

        foreach (var attState in attributes)
        {
            var att = tr.GetObjectWrite<AttributeReference>(attState.Id);
            if (!matrix.HasValue) // create transformation matrix once
                matrix = Matrix3d.Rotation(-att.Rotation, Vector3d.ZAxis, br.Position);

            // Each attribute is first put back at its saved position and then rotated, so the
            // result does not depend on where it was before.
            att.Position = attState.Position;
            att.TransformBy(matrix.Value);
        }

        br.Position = position;
        // Setting the block's Rotation directly does not move the attributes again, because they
        // were already turned above.
        br.Rotation = 0;
    }

    public void Restore()
    {
        using var tr = doc.StartTransaction(true);
        var br = tr.GetObjectWrite<BlockReference>(blockId);

        br.Position = position;
        br.Rotation = rotation;

        foreach (var attState in attributes)
        {
            var att = tr.GetObjectWrite<AttributeReference>(attState.Id);
            att.Position = attState.Position;
            att.Rotation = attState.RotationRad;
        }
    }
}
