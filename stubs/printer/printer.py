#!/usr/bin/env python3
"""Stand-in for the printer, a device that is not rebuilt.

While it runs it is plugged in: its FTDI device stands in the device list that the
System.Management stand-in reads (WMI_DEVICE_LIST), and COMn in the working directory links to a
pseudo-terminal, which the program opens as the printer's serial port. It answers the printer's
protocol, keeps what it is sent in a folder as its SD card, and unplugs when it ends.
"""
import argparse, base64, os, select, signal, sys, tempfile, tty

PORTS_CLASS = "{4d36e978-e325-11ce-bfc1-08002be10318}"
PREFIXES = (b"GET:", b"SET:", b"FIL:")


def log(text):
    print(text, flush=True)


class Printer:
    def __init__(self, options):
        self.options = options
        self.state = "idle"
        self.printed = 0
        self.total = 0
        self.file = None
        self.firmware = b""

    def reply(self, command):
        name, _, value = command.partition("|")
        o = self.options
        log(name)
        if name == "GET:PRINTINFO":
            return ("RET:SERIALNUMBER|%s;RET:NAME|%s;RET:MANUFACTURER|Stand-in;RET:TYPE|200;"
                    "RET:FWCV|%s;RET:FWPV|1.0;END:PRINTINFO;" % (o.serial, o.name, o.firmware_version))
        if name == "GET:CARTRIGEINFO":
            if o.no_cartridge:
                return "RET:CRT_1_EMPTY;RET:CRT_2_EMPTY;"
            return ("RET:CRT_1_ID|0042;RET:CRT_1_BRAND|%s;RET:CRT_1_TYPE|%s;RET:CRT_1_COLOR|%s;"
                    "RET:CRT_1_QUANTITY|%d;RET:CRT_1_QUANTITYMAX|%d;RET:CRT_1_WEIGHTMAX|%d;"
                    % (o.brand, o.material, o.color, o.remaining, o.total, o.weight))
        if name == "GET:PRINTSTATE":
            return self.print_state()
        if name == "FIL:MOUNTSD":
            return "RET:MOUNTSD|FAIL;" if o.no_sd else "RET:MOUNTSD|OK;"
        if name == "GET:SDSPACE":
            return "RET:SDSPACE|%d;" % (0 if o.sd_full else 8 * 1024 ** 3)
        if name == "FIL:MKD":
            self.file = open(os.path.join(o.sd, os.path.basename(value)), "wb")
            return "RET:MKD|OK;"
        if name == "FIL:DATA":
            self.file.write(value.encode("latin-1"))
            return "RET:DATA|OK;"
        if name == "FIL:ENDWRITE":
            self.file.close()
            return "RET:ENDWRITE|OK;"
        if name == "SET:STARTPRINTFILE":
            if o.door_open:
                return "RET:STARTPRINTFILE|DOOR;"
            with open(os.path.join(o.sd, os.path.basename(value)), "rb") as f:
                self.total = max(1, f.read().count(b"\n"))
            self.state, self.printed = "init", 0
            return "RET:STARTPRINTFILE|OK;"
        if name == "SET:STOPPRINT":
            self.state = "idle"
            log("print stopped")
        elif command == "SET:UPDATECOPY|START":
            self.firmware = b""
            return "RET:UPDATECOPY|OK;"
        elif name == "FIL:UPDATEDATA":
            if o.fail_check:
                return "RET:CHECK|FAIL;"
            chunk = base64.b64decode(value)
            self.firmware += chunk
            check = 0
            for byte in chunk:
                check ^= byte
            return "RET:CHECK|*%d;END:UPDATEDATA;" % check
        elif command == "SET:UPDATECOPY|DONE":
            with open(os.path.join(o.sd, "firmware.bin"), "wb") as f:
                f.write(self.firmware)
        elif command == "SET:RESTART":
            self.state = "idle"
            log("restarted")
        return ""

    def print_state(self):
        if self.state == "init":
            self.state = "start"
            return "RET:STATEINITPRINT;"
        if self.state == "start":
            self.state = "printing"
            return "STS:PRINT|START;"
        if self.state == "paused":
            return "RET:STATEPAUSE;"
        if self.state == "printing":
            self.printed = min(self.total, self.printed + max(1, self.total // 10))
            if self.printed >= self.total:
                self.state = "idle"
                log("print done")
                return "STS:PRINT|DONE;"
            if self.options.pause_at and self.printed * 100 >= self.options.pause_at * self.total:
                self.state = "paused"
                return "RET:STATEPAUSE;"
            return "RET:STATEPRINT|%d,%d;" % (self.printed, self.total)
        return "RET:STATEIDLE;"


def next_command(buffer, quiet):
    """Splits the first command off; data may hold ';', so it ends where the next command starts."""
    start = 0
    while True:
        end = buffer.find(b";", start)
        if end < 0:
            return None, buffer
        rest = buffer[end + 1:]
        if not buffer.startswith(b"FIL:DATA|") or rest.startswith(PREFIXES) or (not rest and quiet):
            return buffer[:end], rest
        if not rest or (len(rest) < 4 and any(p.startswith(rest) for p in PREFIXES)):
            return None, buffer
        start = end + 1


def plug(devices, line, plugged):
    lines = []
    if os.path.exists(devices):
        with open(devices) as f:
            lines = [l for l in f.read().splitlines() if l and l != line]
    with open(devices, "w") as f:
        f.write("".join(l + "\n" for l in lines + ([line] if plugged else [])))


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", default="COM7")
    parser.add_argument("--devices", default=os.environ.get("WMI_DEVICE_LIST", "/tmp/smartprep-devices"))
    parser.add_argument("--sd", help="the folder that is its SD card (default: a new temporary one)")
    parser.add_argument("--name", default="ModelSmart Pro 200")
    parser.add_argument("--serial", default="SP200-0001")
    parser.add_argument("--firmware-version", default="1.1")
    parser.add_argument("--brand", default="ZalnoVan")
    parser.add_argument("--material", default="PLA")
    parser.add_argument("--color", default="Blue")
    parser.add_argument("--remaining", type=int, default=211)
    parser.add_argument("--total", type=int, default=301)
    parser.add_argument("--weight", type=int, default=500)
    parser.add_argument("--pause-at", type=int, default=0, help="pause the print at this percentage")
    parser.add_argument("--door-open", action="store_true")
    parser.add_argument("--no-sd", action="store_true")
    parser.add_argument("--sd-full", action="store_true")
    parser.add_argument("--no-cartridge", action="store_true")
    parser.add_argument("--fail-check", action="store_true", help="fail the firmware copy's check")
    options = parser.parse_args()
    options.sd = options.sd or tempfile.mkdtemp(prefix="printer-sd-")
    os.makedirs(options.sd, exist_ok=True)

    master, slave = os.openpty()
    tty.setraw(slave)
    link = os.path.join(os.getcwd(), options.port)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    device = "%s\tFTDIBUS\\VID_0403+PID_6001+SP2000001A\\0000\tUSB Serial Port (%s)" % (PORTS_CLASS, options.port)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    plug(options.devices, device, True)
    log("plugged in at %s, SD card %s" % (options.port, options.sd))
    printer, buffer = Printer(options), b""
    try:
        while True:
            ready = select.select([master], [], [], 0.05)[0]
            if ready:
                buffer += os.read(master, 65536)
            while True:
                command, buffer = next_command(buffer, not ready)
                if command is None:
                    break
                answer = printer.reply(command.decode("latin-1"))
                if answer:
                    os.write(master, answer.encode("latin-1"))
    except KeyboardInterrupt:
        pass
    finally:
        plug(options.devices, device, False)
        os.remove(link)
        log("unplugged")


if __name__ == "__main__":
    main()
