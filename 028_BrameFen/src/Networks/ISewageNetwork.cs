/*
 * Read access to one sewage network: pipes and shafts by id, all or main-path elements, an
 * element's previous and next neighbours, and questions about connection pipes, their start
 * shafts, positions and end pipes.
 */
using BrameFen.Networks.NetworkItems;
using BrameFen.SewageElements;
using System.Collections.Generic;

#nullable enable
namespace BrameFen.Networks
{
    public interface ISewageNetwork
    {
        int Id { get; }
        string Name { get; }
        Pipe GetPipe(int id);
        Pipe GetPipeAny(int id);
        Shaft GetShaft(int id);
        IEnumerable<Pipe> GetAllPipes();
        
        IEnumerable<Pipe> GetAllConnectionPipes();
        IEnumerable<Pipe> GetAllInputPipes();
        IEnumerable<Shaft> GetAllShafts();

        IEnumerable<SewageElement> GetAllElements();
        IEnumerable<SewageElement> GetMainPathElements();
        IEnumerable<Pipe> GetMainPathPipes();
        IEnumerable<Shaft> GetMainPathShafts();
        /// <summary>
        /// Takes a pipe id, not a Pipe object.
        /// </summary>
        double GetPipeDmpLength2d(int id);
        SewageElement GetPrevious(SewageElement el);
        SewageElement GetNext(SewageElement el);


        // Network questionaire
        bool NameExists(string name);
        /// <summary>
        /// The connection queries below build on this test.
        /// </summary>
        bool IsConnectionPipe(Pipe pipe);
        ConnectionStartShaft GetConnectionStartShaft(Pipe connectionPipe);
        ConnectionPosition GetConnectionPosition(int connectionPipeId);
        Shaft GetEndShaft(Pipe pipe);
        Pipe GetEndPipe(Pipe connectionPipe);
        IEnumerable<Pipe> GetConnectionPipes(Pipe pipe);
        IEnumerable<Pipe> GetInputPipes(Shaft s);

        Pipe GetOutputPipe(ConnectionStartShaft shaft);
    }
}
