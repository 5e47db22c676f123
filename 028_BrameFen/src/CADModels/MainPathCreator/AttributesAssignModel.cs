/*
 * Keeps the choices made in an attribute-assignment form and carries them over to the next model
 * created in the same session. Every string property setter writes its value into a static
 * dictionary keyed by the property name, and the constructor reads those entries back, so a new
 * model starts from the last values entered. Choosing a combination blanks the one attribute that
 * the combination leaves out. SetAttributes supplies the selectable names, with an empty entry
 * first.
 */
using BrameFen.Networks.NetworkItems;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;

namespace BrameFen.CADModels.MainPathCreator
{
    public class AttributesAssignModel : Notify
    {
        private AttributeCombination _combo;
        private string _name, _dmp, _smp, _depth, _pipeIn, _pipeOut, _diameter;
        private IEnumerable<string> _attributes;

        /// <summary>
        /// Each combination uses two of DMP, SMP and Depth, and the setter clears the third. For
        /// example, DmpDepth sets SMP to empty, which also writes the empty string into the saved
        /// entry for SMP.
        /// </summary>
        public AttributeCombination Combo
        {
            get => _combo;
            set => OnPropertyChanged(() =>
            {
                _combo = value;
                savedCombination = value;
                switch (value)
                {
                    case AttributeCombination.DmpSmp:
                        Depth = emptyItem;
                        break;
                    case AttributeCombination.DmpDepth:
                        SMP = emptyItem;
                        break;
                    case AttributeCombination.SmpDepth:
                        DMP = emptyItem;
                        break;
                }
            });
        }

        public string Name
        {
            get => _name;
            set => OnPropertyChanged(() =>
            {
                _name = value;
                updatedValue(value);
            });
        }

        public string DMP
        {
            get => _dmp;
            set => OnPropertyChanged(() =>
            {
                _dmp = value;
                updatedValue(value);
            });
        }

        public string SMP
        {
            get => _smp;
            set => OnPropertyChanged(() =>
            {
                _smp = value;
                updatedValue(value);
            });
        }

        public string Depth
        {
            get => _depth;
            set => OnPropertyChanged(() =>
            {
                _depth = value;
                updatedValue(value);
            });
        }

        public string PipeIn
        {
            get => _pipeIn;
            set => OnPropertyChanged(() =>
            {
                _pipeIn = value;
                updatedValue(value);
            });
        }

        public string PipeOut
        {
            get => _pipeOut;
            set => OnPropertyChanged(() =>
            {
                _pipeOut = value;
                updatedValue(value);
            });
        }

        public string Diameter
        {
            get => _diameter;
            set => OnPropertyChanged(() =>
            {
                _diameter = value;
                updatedValue(value);
            });
        }

        public IEnumerable<string> Attributes { get => _attributes; private set => OnPropertyChanged(ref _attributes, value); }

        /// <summary>
        /// The fields are set to empty first so the getters never return null, then each property
        /// is restored from the saved values. Combo is applied last, so it may blank one of the
        /// values just restored; a saved DmpSmp combination, for example, empties Depth again.
        /// </summary>
        public AttributesAssignModel()
        {
            _name = _smp = _dmp = _depth = _pipeIn = _pipeOut = _diameter = string.Empty;
            Name = saved[nameof(Name)];
            SMP = saved[nameof(SMP)];
            DMP = saved[nameof(DMP)];
            Depth = saved[nameof(Depth)];
            PipeIn = saved[nameof(PipeIn)];
            PipeOut = saved[nameof(PipeOut)];
            Diameter = saved[nameof(Diameter)];
            Combo = savedCombination;
        }


        /// <summary>
        /// The empty entry placed first lets the user leave an attribute unassigned.
        /// </summary>
        public void SetAttributes(IEnumerable<string> attributes)
        {
            Attributes = new[] { emptyItem }.Concat(attributes).ToList();
        }

        /// <summary>
        /// Every setter writes through to the static store, so a reset also clears what the next
        /// model will load.
        /// </summary>
        public void Reset()
        {
            Name = emptyItem;
            SMP = emptyItem;
            DMP = emptyItem;
            Depth = emptyItem;
            PipeIn = emptyItem;
            PipeOut = emptyItem;
            Diameter = emptyItem;
            Combo = AttributeCombination.DmpSmp;
        }

        static Dictionary<string, string> saved = new Dictionary<string, string>();
        static AttributeCombination savedCombination = AttributeCombination.DmpSmp;
        const string emptyItem = "";
        /// <summary>
        /// Seeding every key here lets the instance constructor read saved[...] without a
        /// missing-key exception.
        /// </summary>
        static AttributesAssignModel()
        {
            var entry = emptyItem;
            saved.Add(nameof(Name), entry);
            saved.Add(nameof(SMP), entry);
            saved.Add(nameof(DMP), entry);
            saved.Add(nameof(Depth), entry);
            saved.Add(nameof(PipeIn), entry);
            saved.Add(nameof(PipeOut), entry);
            saved.Add(nameof(Diameter), entry);
        }
        /// <summary>
        /// CallerMemberName fills in the calling property's name, so a call from a setter such as
        /// DMP updates saved["DMP"].
        /// </summary>
        private void updatedValue(string val, [CallerMemberName] string name = null)
        {
            saved[name] = val;
        }
    }
}
