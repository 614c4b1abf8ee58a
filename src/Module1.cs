/*
 * Connects native structures to managed interfaces. Raw-pointer helpers copy, construct, reset and
 * free elements of native containers and strings. Bridge methods read a 32-bit GCHandle value
 * stored in a native slot, turn it back into a managed interface, and forward calls to it:
 * AllocateStickyHandle writes such a value, the Get and Resolve methods read it, and the Free
 * methods release it and zero the slot. Native string arguments are copied into managed strings
 * before a call, reading the characters inline or through a heap pointer depending on a capacity
 * word. The Initialize and Register methods fill static error-category slots and queue numbered
 * cleanup steps with _atexit_m.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using ZenlaDex.Pacs.ImageDisplay;

internal partial class Module1
{
    /// <summary>
    /// Ignores both the allocator and the count, and frees only the single block at element;
    /// FreeNode and FreeLongNode have the same shape.
    /// </summary>
    internal static unsafe void FreeElement(std.TitleAllocator* allocator, document_title_identifier_class* element, uint count)
    {
        delete((void*)element);
    }

    /// <summary>
    /// Returns the address of the slot 4 bytes into the node rather than the value in it, so a
    /// caller can both read and overwrite that link in place.
    /// </summary>
    internal static unsafe std.NodeTree._Node** GetRightLink(std.NodeTree._Node* node)
    {
        return (std.NodeTree._Node**)((nint)node + 4);
    }

    /// <summary>
    /// Writes eight characters plus a terminator, so buffer must hold at least 9 bytes. Nibbles go
    /// out least significant first, and each becomes 'A' plus the nibble, giving letters 'A' to 'P'
    /// rather than usual hex digits; for example 0x1F yields "PBAAAAAA".
    /// </summary>
    internal static unsafe void FormatHexInt(int value, sbyte* buffer)
    {
        for (int index = 0; index < 8; index++)
        {
            // Masking with 15 after the shift keeps each value in 0..15 even for negative input,
            // where the arithmetic shift pulls in sign bits; -1 gives "PPPPPPPP".
            buffer[index] = (sbyte)(((value >> (index * 4)) & 15) + 65);
        }
        buffer[8] = 0;
    }

    /// <summary>
    /// Same encoding as FormatHexInt; the shift here is logical, but only the low nibble of each
    /// shift is kept, so the same bit pattern gives the same eight letters.
    /// </summary>
    internal static unsafe void FormatHexUInt(uint value, sbyte* buffer)
    {
        for (int index = 0; index < 8; index++)
        {
            buffer[index] = (sbyte)(((value >> (index * 4)) & 15) + 65);
        }
        buffer[8] = 0;
    }

    /// <summary>
    /// Copies a record that holds one reference word. The word is copied and, when non-zero,
    /// CountRefObject is called on the object field 8 bytes past that address, so source and
    /// destination then share the object. A null destination means there is nothing to construct
    /// into, and the call does nothing.
    /// </summary>
    internal static unsafe void CopyConstructRecord(std.PlaceholderThree* allocator, NativeRecord* destination, NativeRecord* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            int reference = *(int*)source;
            *(int*)destination = reference;
            // A zero word is an empty reference and is copied as is, with no count change.
            if (reference != 0)
            {
                CountRefObject((daltalia_refable_class*)(reference + 8));
            }
        }
        catch
        {
            // On any exception the two-argument delete is called with destination for both
            // arguments and the exception is rethrown unchanged; every copy-construct helper here
            // uses this same cleanup.
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Same body as CopyConstructRecord, step for step.
    /// </summary>
    internal static unsafe void CopyConstructRecordAlt(std.PlaceholderThree* allocator, NativeRecord* destination, NativeRecord* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            int reference = *(int*)source;
            *(int*)destination = reference;
            if (reference != 0)
            {
                CountRefObject((daltalia_refable_class*)(reference + 8));
            }
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Copies a title element: a null destination is skipped, otherwise CopyTitle fills it from
    /// source, with the same catch-and-rethrow cleanup as the record helpers.
    /// </summary>
    internal static unsafe void CopyConstructTitle(std.TitleAllocator* allocator, document_title_identifier_class* destination, document_title_identifier_class* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            CopyTitle(destination, source);
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Same body as CopyConstructTitle.
    /// </summary>
    internal static unsafe void CopyConstructTitleAlt(std.TitleAllocator* allocator, document_title_identifier_class* destination, document_title_identifier_class* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            CopyTitle(destination, source);
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Reinterprets the pair as a pointer to its first int; the second int sits 4 bytes later, as
    /// CopyConstructIntPair shows.
    /// </summary>
    internal static unsafe int* AsIntPointer(std.IntPair* value)
    {
        return (int*)value;
    }

    /// <summary>
    /// Builds a default non-scalar pointer iterator tag and forwards to the unchecked copy, passing
    /// the allocator found 12 bytes into the vector; the returned pointer is whatever that copy
    /// returns.
    /// </summary>
    internal static unsafe NativeRecord* UninitializedCopyRecords(std.RecordVector* vector, NativeRecord* first, NativeRecord* last, NativeRecord* destination)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UncheckedUninitializedCopyRecords(first, last, destination, (std.PlaceholderThree*)((nint)vector + 12), 0, tag);
    }

    /// <summary>
    /// Empties the wide string stored 8 bytes into a list node. The word at offset 20 decides where
    /// the characters are: at 8 or more, the first word is a heap pointer and is freed; below 8,
    /// the characters are inline and nothing is freed.
    /// </summary>
    internal static unsafe void ResetStringBuffer(std.StringListAllocator* allocator, std.StringList._Node* node)
    {
        std.WideString* value = (std.WideString*)((nint)node + 8);
        if (8u <= (uint)*(int*)((nint)value + 20))
        {
            // After this, the word at 20 is set to 7, the word at 16 to 0 and the first char to 0,
            // which is the state that sends the next reset and the sticky name readers down the
            // inline branch.
            delete((void*)*(int*)value);
        }
        *(int*)((nint)value + 20) = 7;
        *(int*)((nint)value + 16) = 0;
        *(short*)value = 0;
    }

    /// <summary>
    /// Same forwarding as UninitializedCopyRecords, for shared handles.
    /// </summary>
    internal static unsafe boost.SharedHandle* UninitializedCopyHandles(std.HandleVector* vector, boost.SharedHandle* first, boost.SharedHandle* last, boost.SharedHandle* destination)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UncheckedUninitializedCopyHandles(first, last, destination, (std.HandleAllocator*)((nint)vector + 12), 0, tag);
    }

    /// <summary>
    /// Same forwarding as UninitializedCopyRecords, for title elements.
    /// </summary>
    internal static unsafe document_title_identifier_class* UninitializedCopyTitles(std.TitleVector* vector, document_title_identifier_class* first, document_title_identifier_class* last, document_title_identifier_class* destination)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UncheckedUninitializedCopyTitles(first, last, destination, (std.TitleAllocator*)((nint)vector + 12), 0, tag);
    }

    /// <summary>
    /// Follows the pointer stored 4 bytes into the tree and returns the address 8 bytes inside the
    /// node it names, giving the caller a writable link slot; the tree must already hold a valid
    /// pointer at that offset.
    /// </summary>
    internal static unsafe std.NodeTree._Node** GetSentinelLink(std.NodeTreeBase* tree)
    {
        return (std.NodeTree._Node**)(*(int*)((nint)tree + 4) + 8);
    }

    /// <summary>
    /// Clears through the base type and returns the same pointer, so the call can be chained into
    /// another expression.
    /// </summary>
    internal static unsafe std.ListHolder* ClearAndReturn(std.ListHolder* list)
    {
        ClearListContents((std.ListBase*)list);
        return list;
    }

    /// <summary>
    /// Same chaining pattern as ClearAndReturn, using ResetListContents.
    /// </summary>
    internal static unsafe std.ListHolder* ResetAndReturn(std.ListHolder* list)
    {
        ResetListContents((std.ListBase*)list);
        return list;
    }

    /// <summary>
    /// Returns the address 20 bytes into the node as a char pointer, without checking the node.
    /// </summary>
    internal static unsafe sbyte* GetNodeValueChars(std.NodeTree._Node* node)
    {
        return (sbyte*)((nint)node + 20);
    }

    /// <summary>
    /// The allocator and count are unused; only the one node block is freed.
    /// </summary>
    internal static unsafe void FreeNode(std.NodeAllocator* allocator, std.NodeTree._Node* node, uint count)
    {
        delete((void*)node);
    }

    /// <summary>
    /// Copies 148-byte title elements by assignment: the int at offset 4 and five wide strings at
    /// offsets 8, 36, 64, 92 and 120, 28 bytes apart. The first four bytes of each destination
    /// element are not written. The result is one past the last written element: an empty range
    /// returns destination unchanged, and two elements return destination plus 296 bytes.
    /// </summary>
    internal static unsafe document_title_identifier_class* CopyRecordRange(document_title_identifier_class* first, document_title_identifier_class* last, document_title_identifier_class* destination, std._Nonscalar_ptr_iterator_tag tag)
    {
        // The do-while body always runs once, so an empty range has to be screened out here.
        if ((nint)first != (nint)last)
        {
            document_title_identifier_class* source = first;
            do
            {
                *(int*)((nint)destination + 4) = *(int*)((nint)source + 4);
                AssignWideString((std.WideString*)((nint)destination + 8), (std.WideString*)((nint)source + 8), 0u, uint.MaxValue);
                AssignWideString((std.WideString*)((nint)destination + 36), (std.WideString*)((nint)source + 36), 0u, uint.MaxValue);
                AssignWideString((std.WideString*)((nint)destination + 64), (std.WideString*)((nint)source + 64), 0u, uint.MaxValue);
                AssignWideString((std.WideString*)((nint)destination + 92), (std.WideString*)((nint)source + 92), 0u, uint.MaxValue);
                AssignWideString((std.WideString*)((nint)destination + 120), (std.WideString*)((nint)source + 120), 0u, uint.MaxValue);
                // Both pointers step by the element size, and the loop stops only when source
                // equals last, so last must be a whole number of 148-byte steps after first.
                destination = (document_title_identifier_class*)((nint)destination + 148);
                source = (document_title_identifier_class*)((nint)source + 148);
            } while ((nint)source != (nint)last);
        }
        return destination;
    }

    /// <summary>
    /// Frees the study info held through the pointer 12 bytes into the counter. A null pointer
    /// means nothing is owned. Otherwise the contents are destroyed before the block itself is
    /// freed, in that order.
    /// </summary>
    internal static unsafe void DisposeOwnedStudyInfo(boost.detail.StudyInfoCounter* counter)
    {
        StudyInfo* studyInfo = (StudyInfo*)*(int*)((nint)counter + 12);
        if (studyInfo != null)
        {
            DestroyStudyInfoContents(studyInfo);
            delete((void*)studyInfo);
        }
    }

    /// <summary>
    /// Returns null for every type asked about; neither argument is read.
    /// </summary>
    internal static unsafe void* LookupNullType(boost.detail.StudyInfoCounter* counter, type_info* type)
    {
        return null;
    }

    /// <summary>
    /// Same as LookupNullType: null for every type.
    /// </summary>
    internal static unsafe void* ResolveNullType(boost.detail.NullDeleterCounter* counter, type_info* type)
    {
        return null;
    }

    /// <summary>
    /// Same two-step disposal as DisposeOwnedStudyInfo, but taking the pointer directly; null is
    /// ignored.
    /// </summary>
    internal static unsafe void DisposeStudyInfo(StudyInfo* studyInfo)
    {
        if (studyInfo != null)
        {
            DestroyStudyInfoContents(studyInfo);
            delete((void*)studyInfo);
        }
    }

    /// <summary>
    /// Copies both ints of the pair, first at offset 0 and then at offset 4.
    /// </summary>
    internal static unsafe void CopyConstructIntPair(std.IntPairAllocator* allocator, std.IntPair* destination, std.IntPair* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            *(int*)destination = *(int*)source;
            *(int*)((nint)destination + 4) = *(int*)((nint)source + 4);
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Forwards to DestroySharedHandle; the allocator is not used.
    /// </summary>
    internal static unsafe void DestroyHandle(std.HandleAllocator* allocator, boost.SharedHandle* handle)
    {
        DestroySharedHandle(handle);
    }

    /// <summary>
    /// Same body as CopyConstructRecord.
    /// </summary>
    internal static unsafe void CopyConstructBlock(std.PlaceholderThree* allocator, NativeRecord* destination, NativeRecord* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            int reference = *(int*)source;
            *(int*)destination = reference;
            if (reference != 0)
            {
                CountRefObject((daltalia_refable_class*)(reference + 8));
            }
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Same body as CopyConstructTitle.
    /// </summary>
    internal static unsafe void CopyConstructTitleSafe(std.TitleAllocator* allocator, document_title_identifier_class* destination, document_title_identifier_class* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            CopyTitle(destination, source);
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Thin wrapper over AllocateMemory with no size check; FreeRaw is the matching release in this
    /// class.
    /// </summary>
    internal static unsafe void* AllocateRaw(uint nSize)
    {
        return AllocateMemory(nSize);
    }

    internal static unsafe void FreeRaw(void* p)
    {
        delete(p);
    }

    /// <summary>
    /// Sends a menu item to the managed menu held through the handle 8 bytes into the bridge. The
    /// three native strings are copied into managed strings only once a target exists; with no
    /// target the call does nothing. new string(char*) reads up to the first null char, so each
    /// argument must be terminated.
    /// </summary>
    internal static unsafe void AppendMenuItem(menu_bridge_class* bridge, unicode_string_class* itemText, int menuId, unicode_string_class* itemToolTip, unicode_string_class* bitmapIdentifer)
    {
        if (GetMenuTarget((MenuHandle*)((nint)bridge + 8)) != null)
        {
            string text = new string(GetUnicodeStringChars(itemText));
            string toolTip = new string(GetUnicodeStringChars(itemToolTip));
            string bitmap = new string(GetUnicodeStringChars(bitmapIdentifer));
            // The target is looked up again through ResolveMenuTarget, which reads the same handle
            // slot as GetMenuTarget did.
            ResolveMenuTarget((MenuHandle*)((nint)bridge + 8)).AppendItem(text, menuId, toolTip, bitmap);
        }
    }

    /// <summary>
    /// Clear, Hide, Move and Show all follow this shape: take the handle at offset 8, do nothing
    /// when its target is null, otherwise call the one IMenu method.
    /// </summary>
    internal static unsafe void ClearBridgeMenu(menu_bridge_class* bridge)
    {
        MenuHandle* menu = (MenuHandle*)((nint)bridge + 8);
        if (GetMenuTarget(menu) != null)
        {
            ResolveMenuTarget(menu).ClearMenu();
        }
    }

    internal static unsafe void HideBridgeMenu(menu_bridge_class* bridge)
    {
        MenuHandle* menu = (MenuHandle*)((nint)bridge + 8);
        if (GetMenuTarget(menu) != null)
        {
            ResolveMenuTarget(menu).Hide();
        }
    }

    /// <summary>
    /// The coordinates are passed through unchanged.
    /// </summary>
    internal static unsafe void MoveBridgeMenu(menu_bridge_class* bridge, int x, int y)
    {
        MenuHandle* menu = (MenuHandle*)((nint)bridge + 8);
        if (GetMenuTarget(menu) != null)
        {
            ResolveMenuTarget(menu).Move(x, y);
        }
    }

    internal static unsafe void ShowBridgeMenu(menu_bridge_class* bridge)
    {
        MenuHandle* menu = (MenuHandle*)((nint)bridge + 8);
        if (GetMenuTarget(menu) != null)
        {
            ResolveMenuTarget(menu).Show();
        }
    }

    /// <summary>
    /// Rebuilds a GCHandle from the 32-bit value at the start of the handle and casts its target. A
    /// null target returns null, while a target of another type makes the cast throw
    /// InvalidCastException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IMenuFactory GetMenuFactory(MenuFactoryHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IMenuFactory)gcHandle.Target;
    }

    /// <summary>
    /// Same body as GetMenuFactory.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IMenuFactory ResolveMenuFactory(MenuFactoryHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IMenuFactory)gcHandle.Target;
    }

    /// <summary>
    /// Frees the GCHandle so the managed menu is no longer held by it, then zeroes the slot.
    /// GCHandle.FromIntPtr throws InvalidOperationException for a zero value, so a zeroed slot must
    /// not reach the Get or Resolve methods.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMenuHandle(MenuHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Returns null when the handle holds no target; the bridge methods test this before calling.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IMenu GetMenuTarget(MenuHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IMenu)gcHandle.Target;
    }

    /// <summary>
    /// Same body as GetMenuTarget.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IMenu ResolveMenuTarget(MenuHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IMenu)gcHandle.Target;
    }

    /// <summary>
    /// Same release-and-zero as FreeMenuHandle, for a menu command handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeMenuCommandHandle(MenuCommandHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        gcHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Recovers the command interface in the same way that GetMenuTarget recovers the menu.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IMenuCommand GetMenuCommandTarget(MenuCommandHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IMenuCommand)gcHandle.Target;
    }

    /// <summary>
    /// Both patient navigation methods skip the call when the list handle at offset 8 has no
    /// target.
    /// </summary>
    internal static unsafe void MoveToNextPatient(patient_list_bridge* bridge)
    {
        PatientListHandle* patientList = (PatientListHandle*)((nint)bridge + 8);
        if (GetPatientListTarget(patientList) != null)
        {
            ResolvePatientListTarget(patientList).NextPatient();
        }
    }

    internal static unsafe void MoveToPreviousPatient(patient_list_bridge* bridge)
    {
        PatientListHandle* patientList = (PatientListHandle*)((nint)bridge + 8);
        if (GetPatientListTarget(patientList) != null)
        {
            ResolvePatientListTarget(patientList).PreviousPatient();
        }
    }

    /// <summary>
    /// Same GCHandle-to-interface recovery, for the patient list.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IPatientList GetPatientListTarget(PatientListHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IPatientList)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IPatientList ResolvePatientListTarget(PatientListHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IPatientList)gcHandle.Target;
    }

    /// <summary>
    /// Each InitializeGlobalSlot method stores one error category in its own static slot. Slots 01
    /// and 02 take the default category and 03 the system one, and each later group of three
    /// repeats that pattern.
    /// </summary>
    internal static unsafe void InitializeGlobalSlot01()
    {
        GlobalSlot01 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot02()
    {
        GlobalSlot02 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot03()
    {
        GlobalSlot03 = GetSystemErrorCategory();
    }

    /// <summary>
    /// Queues CleanupStep01 with _atexit_m and runs nothing itself; each RegisterCleanupStep method
    /// does the same for its own numbered step.
    /// </summary>
    internal static unsafe void RegisterCleanupStep01()
    {
        _atexit_m((delegate*<void>)&CleanupStep01);
    }

    internal static unsafe void RegisterCleanupStep02()
    {
        _atexit_m((delegate*<void>)&CleanupStep02);
    }

    internal static unsafe void RegisterCleanupStep03()
    {
        _atexit_m((delegate*<void>)&CleanupStep03);
    }

    internal static unsafe void RegisterCleanupStep04()
    {
        _atexit_m((delegate*<void>)&CleanupStep04);
    }

    internal static unsafe void RegisterCleanupStep05()
    {
        _atexit_m((delegate*<void>)&CleanupStep05);
    }

    /// <summary>
    /// Same GCHandle-to-interface recovery, for scripting.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IScripting GetScriptingTarget(ScriptingHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IScripting)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IScripting ResolveScriptingTarget(ScriptingHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IScripting)gcHandle.Target;
    }

    /// <summary>
    /// Builds a 68-byte list node, copies item into the string field 12 bytes in, and appends the
    /// node to owner. If the copy throws, the node is freed and the exception rethrown, so nothing
    /// is appended.
    /// </summary>
    internal static unsafe void AddListItem(ItemListOwner* owner, unicode_string_class* item)
    {
        ListableNode* node = (ListableNode*)AllocateMemory(68u);
        ListableNode* created = null;
        try
        {
            // If AllocateMemory returns null, created stays null, and null is what reaches
            // AppendListItem.
            if (node != null)
            {
                AssignUnicodeString((unicode_string_class*)((nint)node + 12), item);
                created = node;
            }
        }
        catch
        {
            delete((void*)node);
            throw;
        }
        // The append is outside the try, so an exception here does not free the node.
        AppendListItem((daltalia_base_list_class*)owner, (daltalia_base_listable_class*)created);
    }

    /// <summary>
    /// Same GCHandle-to-interface recovery, for SPS transfer.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe ISPSTransfer GetSpsTransferTarget(SpsTransferHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (ISPSTransfer)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe ISPSTransfer ResolveSpsTransferTarget(SpsTransferHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (ISPSTransfer)gcHandle.Target;
    }

    internal static unsafe void RegisterCleanupStep06()
    {
        _atexit_m((delegate*<void>)&CleanupStep06);
    }

    internal static unsafe void InitializeGlobalSlot04()
    {
        GlobalSlot04 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot05()
    {
        GlobalSlot05 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot06()
    {
        GlobalSlot06 = GetSystemErrorCategory();
    }

    /// <summary>
    /// Empties a narrow file-name string. When the capacity is 16 or more, the first word is a heap
    /// pointer and is freed. The capacity is then set to 15, the word at 16 to 0 and the first byte
    /// to 0; this uses 16 and 15 where the wide reset uses 8 and 7.
    /// </summary>
    internal static unsafe void ResetContextFileName(ZenlaDex.Runtime.Exception.ContextFile* contextFile)
    {
        int* capacity = (int*)((nint)contextFile + 20);
        if (16u <= (uint)*capacity)
        {
            delete((void*)*(int*)contextFile);
        }
        *capacity = 15;
        *(int*)((nint)contextFile + 16) = 0;
        *(sbyte*)contextFile = 0;
    }

    /// <summary>
    /// Same reset as ResetContextFileName, for the function name.
    /// </summary>
    internal static unsafe void ResetContextFuncName(ZenlaDex.Runtime.Exception.ContextFunc* contextFunc)
    {
        int* capacity = (int*)((nint)contextFunc + 20);
        if (16u <= (uint)*capacity)
        {
            delete((void*)*(int*)contextFunc);
        }
        *capacity = 15;
        *(int*)((nint)contextFunc + 16) = 0;
        *(sbyte*)contextFunc = 0;
    }

    /// <summary>
    /// Looks up the saved position of a named window on a given screen. The name comes from the
    /// heap pointer when the word at offset 20 is 8 or more, otherwise from the inline characters.
    /// On success, the Rectangle is written as left, top, right and bottom at offsets 0, 4, 8 and
    /// 12, and true is returned. On failure the output rect is not written.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool TryGetStickyWindowPosition(StickyDialogSettingsNativeBridge* bridge, CRect* outWindowPosition, std.WideString* inWindowName, int inScreen)
    {
        char* name;
        Rectangle position = default(Rectangle);
        if (8u <= (uint)*(int*)((nint)inWindowName + 20))
        {
            name = (char*)*(int*)inWindowName;
        }
        else
        {
            name = (char*)inWindowName;
        }
        // The manager is reached through the handle 4 bytes into the bridge, not 8 as for the menu
        // and patient bridges. There is no null check, so the handle's target must be set before
        // any sticky call.
        if (ResolveStickyManager((StickyDialogHandle*)((nint)bridge + 4)).GetWindowPosition(new string(name), inScreen, out position))
        {
            *(int*)((nint)outWindowPosition + 12) = position.Bottom;
            *(int*)outWindowPosition = position.Left;
            *(int*)((nint)outWindowPosition + 8) = position.Right;
            *(int*)((nint)outWindowPosition + 4) = position.Top;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores a window position, converting corners into a Rectangle origin and size. Left 10, top
    /// 20, right 110, bottom 70 becomes (10, 20, 100, 50). Because Right is X plus Width,
    /// TryGetStickyWindowPosition turns it back into the same corners.
    /// </summary>
    internal static unsafe void SetStickyWindowPosition(StickyDialogSettingsNativeBridge* bridge, std.WideString* inWindowName, int inScreen, CRect* inWindowPosition)
    {
        char* name;
        int top = *(int*)((nint)inWindowPosition + 4);
        int left = *(int*)inWindowPosition;
        Rectangle position = new Rectangle(left, top, *(int*)((nint)inWindowPosition + 8) - left, *(int*)((nint)inWindowPosition + 12) - top);
        // Chooses inline or heap characters for the name, as in TryGetStickyWindowPosition.
        if (8u <= (uint)*(int*)((nint)inWindowName + 20))
        {
            name = (char*)*(int*)inWindowName;
        }
        else
        {
            name = (char*)inWindowName;
        }
        ResolveStickyManager((StickyDialogHandle*)((nint)bridge + 4)).SetWindowPosition(new string(name), inScreen, position);
    }

    /// <summary>
    /// Forwards the slider position for the named window; the name is read the same way as for
    /// window positions.
    /// </summary>
    internal static unsafe void SetStickySliderPosition(StickyDialogSettingsNativeBridge* bridge, std.WideString* inWindowName, int inSliderPosition)
    {
        char* name;
        if (8u <= (uint)*(int*)((nint)inWindowName + 20))
        {
            name = (char*)*(int*)inWindowName;
        }
        else
        {
            name = (char*)inWindowName;
        }
        ResolveStickyManager((StickyDialogHandle*)((nint)bridge + 4)).SetSliderPosition(new string(name), inSliderPosition);
    }

    /// <summary>
    /// Forwards the report state for the named window, with the same name handling.
    /// </summary>
    internal static unsafe void SetStickyReportState(StickyDialogSettingsNativeBridge* bridge, std.WideString* inWindowName, int inReportState)
    {
        char* name;
        if (8u <= (uint)*(int*)((nint)inWindowName + 20))
        {
            name = (char*)*(int*)inWindowName;
        }
        else
        {
            name = (char*)inWindowName;
        }
        ResolveStickyManager((StickyDialogHandle*)((nint)bridge + 4)).SetReportState(new string(name), inReportState);
    }

    /// <summary>
    /// Allocates a GCHandle with a null target, stores its value as a 32-bit int in the slot and
    /// returns the same pointer. Until a target is assigned, GetStickyManager returns null.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe StickyDialogHandle* AllocateStickyHandle(StickyDialogHandle* handle)
    {
        IntPtr pointer = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        *(int*)handle = pointer.ToInt32();
        return handle;
    }

    /// <summary>
    /// Same GCHandle-to-interface recovery, for the sticky dialog settings manager.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IStickyDialogSettingsManager GetStickyManager(StickyDialogHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IStickyDialogSettingsManager)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IStickyDialogSettingsManager ResolveStickyManager(StickyDialogHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IStickyDialogSettingsManager)gcHandle.Target;
    }

    internal static unsafe void InitializeGlobalSlot07()
    {
        GlobalSlot07 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot08()
    {
        GlobalSlot08 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot09()
    {
        GlobalSlot09 = GetSystemErrorCategory();
    }

    internal static unsafe void RegisterCleanupStep07()
    {
        _atexit_m((delegate*<void>)&CleanupStep07);
    }

    internal static unsafe void RegisterCleanupStep08()
    {
        _atexit_m((delegate*<void>)&CleanupStep08);
    }

    internal static unsafe void RegisterCleanupStep09()
    {
        _atexit_m((delegate*<void>)&CleanupStep09);
    }

    internal static unsafe void RegisterCleanupStep10()
    {
        _atexit_m((delegate*<void>)&CleanupStep10);
    }

    internal static unsafe void RegisterCleanupStep11()
    {
        _atexit_m((delegate*<void>)&CleanupStep11);
    }

    /// <summary>
    /// Same GCHandle-to-interface recovery, for study retrieval.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IStudyRetrieve GetStudyRetrieveTarget(StudyRetrieveHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IStudyRetrieve)gcHandle.Target;
    }

    internal static unsafe void InitializeGlobalSlot10()
    {
        GlobalSlot10 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot11()
    {
        GlobalSlot11 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot12()
    {
        GlobalSlot12 = GetSystemErrorCategory();
    }

    internal static unsafe void RegisterCleanupStep12()
    {
        _atexit_m((delegate*<void>)&CleanupStep12);
    }

    internal static unsafe void RegisterCleanupStep13()
    {
        _atexit_m((delegate*<void>)&CleanupStep13);
    }

    internal static unsafe void RegisterCleanupStep14()
    {
        _atexit_m((delegate*<void>)&CleanupStep14);
    }

    internal static unsafe void RegisterCleanupStep15()
    {
        _atexit_m((delegate*<void>)&CleanupStep15);
    }

    internal static unsafe void RegisterCleanupStep16()
    {
        _atexit_m((delegate*<void>)&CleanupStep16);
    }

    /// <summary>
    /// The application argument is ignored; the same message map from GetThisMessageMap is returned
    /// for any instance.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetMessageMap(CControlApp* application)
    {
        return GetThisMessageMap();
    }

    /// <summary>
    /// Releases a presentation held through the reference word at the start of owner. Destruction
    /// happens only when that word is non-zero, ReleaseRefObject returns 0 and the AddRefObject
    /// call after it returns non-zero. Because of the &amp;&amp; chain, AddRefObject is called only
    /// after a release that returned 0. The presentation is then released and its block freed.
    /// </summary>
    internal static unsafe void DisposePresentation(PresentationOwner* owner)
    {
        uint reference = (uint)*(int*)owner;
        if (reference != 0u
            && ReleaseRefObject((daltalia_refable_class*)reference) == 0
            && AddRefObject((daltalia_refable_class*)*(int*)owner) != 0)
        {
            // The word is read again rather than reused from reference, and a null result skips
            // destruction.
            presentation_class* presentation = (presentation_class*)*(int*)owner;
            if (presentation != null)
            {
                ReleasePresentation(presentation);
                delete((void*)presentation);
            }
        }
    }

    /// <summary>
    /// Returns 5000 for every application; the argument is not read.
    /// </summary>
    internal static unsafe uint GetDefaultDelayMs(CWinApp* application)
    {
        return 5000u;
    }

    internal static unsafe void* GetNullHandle(CWinApp* application)
    {
        return null;
    }

    internal static unsafe uint GetZeroFlags(CWinApp* application)
    {
        return 0u;
    }

    /// <summary>
    /// Each GetAppFlag method tests one bit of the word 172 bytes into the application and returns
    /// the masked bit itself, not 0 or 1. With the word 0x2C, GetAppFlag32 returns 32, GetAppFlag8
    /// returns 8, GetAppFlag4 returns 4, and the 16, 2 and 1 methods return 0.
    /// </summary>
    internal static unsafe int GetAppFlag32(CWinApp* application)
    {
        return *(int*)((nint)application + 172) & 32;
    }

    internal static unsafe int GetAppFlag16(CWinApp* application)
    {
        return *(int*)((nint)application + 172) & 16;
    }

    internal static unsafe int GetAppFlag8(CWinApp* application)
    {
        return *(int*)((nint)application + 172) & 8;
    }

    internal static unsafe int GetAppFlag4(CWinApp* application)
    {
        return *(int*)((nint)application + 172) & 4;
    }

    internal static unsafe int GetAppFlag2(CWinApp* application)
    {
        return *(int*)((nint)application + 172) & 2;
    }

    internal static unsafe int GetAppFlag1(CWinApp* application)
    {
        return *(int*)((nint)application + 172) & 1;
    }

    internal static unsafe void InitializeGlobalSlot13()
    {
        GlobalSlot13 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot14()
    {
        GlobalSlot14 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot15()
    {
        GlobalSlot15 = GetSystemErrorCategory();
    }

    internal static unsafe void RegisterCleanupStep17()
    {
        _atexit_m((delegate*<void>)&CleanupStep17);
    }

    internal static unsafe void RegisterCleanupStep18()
    {
        _atexit_m((delegate*<void>)&CleanupStep18);
    }

    internal static unsafe void RegisterCleanupStep19()
    {
        _atexit_m((delegate*<void>)&CleanupStep19);
    }

    internal static unsafe void RegisterCleanupStep20()
    {
        _atexit_m((delegate*<void>)&CleanupStep20);
    }

    internal static unsafe void RegisterCleanupStep21()
    {
        _atexit_m((delegate*<void>)&CleanupStep21);
    }

    /// <summary>
    /// Same GCHandle-to-interface recovery, for query summaries.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IQuerySummaryStudy GetQuerySummaryTarget(QuerySummaryHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IQuerySummaryStudy)gcHandle.Target;
    }

    internal static unsafe void InitializeGlobalSlot16()
    {
        GlobalSlot16 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot17()
    {
        GlobalSlot17 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot18()
    {
        GlobalSlot18 = GetSystemErrorCategory();
    }

    internal static unsafe void RegisterCleanupStep22()
    {
        _atexit_m((delegate*<void>)&CleanupStep22);
    }

    internal static unsafe void RegisterCleanupStep23()
    {
        _atexit_m((delegate*<void>)&CleanupStep23);
    }

    internal static unsafe void RegisterCleanupStep24()
    {
        _atexit_m((delegate*<void>)&CleanupStep24);
    }

    internal static unsafe void RegisterCleanupStep25()
    {
        _atexit_m((delegate*<void>)&CleanupStep25);
    }

    internal static unsafe void RegisterCleanupStep26()
    {
        _atexit_m((delegate*<void>)&CleanupStep26);
    }

    internal static unsafe void InitializeGlobalSlot19()
    {
        GlobalSlot19 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot20()
    {
        GlobalSlot20 = GetDefaultErrorCategory();
    }

    internal static unsafe void InitializeGlobalSlot21()
    {
        GlobalSlot21 = GetSystemErrorCategory();
    }

    internal static unsafe void RegisterCleanupStep27()
    {
        _atexit_m((delegate*<void>)&CleanupStep27);
    }

    internal static unsafe void RegisterCleanupStep28()
    {
        _atexit_m((delegate*<void>)&CleanupStep28);
    }

    internal static unsafe void RegisterCleanupStep29()
    {
        _atexit_m((delegate*<void>)&CleanupStep29);
    }

    internal static unsafe void RegisterCleanupStep30()
    {
        _atexit_m((delegate*<void>)&CleanupStep30);
    }

    internal static unsafe void RegisterCleanupStep31()
    {
        _atexit_m((delegate*<void>)&CleanupStep31);
    }

    /// <summary>
    /// Same GCHandle-to-interface recovery, for UID conflicts.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe IUidConflict GetUidConflictTarget(UidConflictHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IUidConflict)gcHandle.Target;
    }

    [SecuritySafeCritical]
    internal static unsafe IUidConflict ResolveUidConflictTarget(UidConflictHandle* handle)
    {
        GCHandle gcHandle = GCHandle.FromIntPtr(new IntPtr(*(int*)handle));
        return (IUidConflict)gcHandle.Target;
    }

    /// <summary>
    /// Appends *value at the end of the long vector, growing it first when it is full. The words at
    /// offsets 0, 4 and 8 act as begin, end and capacity end, so growth is needed when end equals
    /// capacity end. After the copy, the end word moves forward 8 bytes, one long.
    /// </summary>
    internal static unsafe void AppendLongToDeque(std.LongVector* vector, long* value)
    {
        uint end = (uint)*(int*)((nint)vector + 4);
        // value may point into the vector's own storage, and growing can move that storage, so a
        // pointer inside it is first turned into an index that stays valid.
        bool isInside = (uint)value < end && (uint)*(int*)vector <= (uint)value;
        if (isInside)
        {
            // The index is the byte distance shifted right by 3: a value 16 bytes past begin gives
            // index 2, and after any regrowth the source is read again at the new begin plus 16.
            uint index = (uint)((int)value - *(int*)vector >> 3);
            if ((int)end == *(int*)((nint)vector + 8))
            {
                ReserveLongCapacity(vector, 1u);
            }
            CopyConstructLong((std.LongAllocator*)((nint)vector + 12), (long*)*(int*)((nint)vector + 4), (long*)((int)(index * 8u) + *(int*)vector));
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 8;
        }
        else
        {
            // A value outside the storage does not move when the vector grows, so it is used
            // directly.
            if ((int)end == *(int*)((nint)vector + 8))
            {
                ReserveLongCapacity(vector, 1u);
            }
            CopyConstructLongAlt((std.LongAllocator*)((nint)vector + 12), (long*)*(int*)((nint)vector + 4), value);
            *(int*)((nint)vector + 4) = *(int*)((nint)vector + 4) + 8;
        }
    }

    /// <summary>
    /// The allocator and count are unused; only the one block is freed.
    /// </summary>
    internal static unsafe void FreeLongNode(std.LongAllocator* allocator, long* element, uint count)
    {
        delete((void*)element);
    }

    /// <summary>
    /// Copies one long into destination; a null destination is skipped.
    /// </summary>
    internal static unsafe void CopyConstructLong(std.LongAllocator* allocator, long* destination, long* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            *destination = *source;
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Same body as CopyConstructLong.
    /// </summary>
    internal static unsafe void CopyConstructLongAlt(std.LongAllocator* allocator, long* destination, long* source)
    {
        if (destination == null)
        {
            return;
        }
        try
        {
            *destination = *source;
        }
        catch
        {
            delete((void*)destination, (void*)destination);
            throw;
        }
    }

    /// <summary>
    /// Moves the longs in [first, last) to destination with memmove, which handles overlapping
    /// ranges, and returns one past the last moved element. Three longs give 24 bytes and a result
    /// of destination plus 3 elements; shifting right by 3 before multiplying by 8 drops any
    /// leftover bytes.
    /// </summary>
    internal static unsafe long* MoveLongRange(std.LongVector* vector, long* first, long* last, long* destination)
    {
        uint byteCount = (uint)(((nint)last - (nint)first >> 3) * 8);
        return (long*)((nint)memmove((void*)destination, (void*)first, byteCount) + (int)byteCount);
    }

    /// <summary>
    /// Slot 22 takes the default category, as the first slot of each group does.
    /// </summary>
    internal static unsafe void InitializeGlobalSlot22()
    {
        GlobalSlot22 = GetDefaultErrorCategory();
    }
}
